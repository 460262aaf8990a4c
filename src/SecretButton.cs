/*
 * A tap runs the base handling, then opens the secret UI through the central controller and plays
 * a click sound.
 */
using UnityEngine;

public class SecretButton : BaneungMulchae
{
	public int nextLevel;

	public string sceneName;

	public Vector3 nextCamPosition;

	private Vector3 buttonLocalPosition;

	public SceneData.StartCamPosition camStartPosition;

	protected override void Start()
	{
		this.buttonLocalPosition = base.transform.localPosition;
		base.Start();
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		JungangJojulja._Instance.SecretUIOpen();
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ButtonClick);
	}
}
