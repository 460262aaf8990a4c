/*
 * Controls a selectable character that the player can drag between a GUI selection area and the
 * game scene, with animator layers and facial expressions reacting to the drag. ActionDown moves
 * its objects to layer 21 and records the drag offset. ActionStay moves the character and hands it
 * between the selection area and the scene when it crosses the GUI area. ActionUp returns the
 * layers to 14 and fades animator layer 3 back out. Recent drag deltas drive DragPowerHorizontal
 * and DragPowerVertical. Ads characters that local data does not yet report as possible stay
 * locked and ignore input.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Juingong : BwhalsungMulchae 
{
	/// <summary>
	/// Last bool parameter set through SetAnimatorState, kept with m_AnimationStateValue so
	/// OnEnable can apply it again.
	/// </summary>
	[HideInInspector] public string m_AnimationStateName = string.Empty;
	public float inGuiOffsetY = 0f;
	public bool m_InGUI = false;
	private bool m_MovedToGame = false;
	/// <summary>
	/// Current and target weight of animator layer 3, which dragging raises and release lowers.
	/// </summary>
	private float m_DragLayerWeight = 0f;
	private float m_DragLayerTarget = 0f;
	private Vector2 m_AnimationDragPower = Vector2.zero;
	public bool m_AnimationStateValue;
	private bool isDragging;

	public StateTypes curStateTypes;
	public ExpressionType curStateMotionTypes;
	public Animator m_Animator;
	[HideInInspector] public JuingongTrigger m_BodyTrigger;
	[HideInInspector] public ParticleSystem m_MouthParticle;
	[HideInInspector] public ParticleSystem m_SleepParticle;

	/// <summary>
	/// Sliding windows of the last ten clamped drag deltas, one per axis.
	/// </summary>
	private List<float> m_HorizontalValues = new List<float>();
	private List<float> m_VerticalValues = new List<float>();
	public bool m_LockedAnimation;
	public Transform mouthTrs;
	[HideInInspector] public ExpressionType m_CurrentEmotion;
	public AudioClip[] m_EmotionsSounds;

	/// <summary>
	/// Objects moved from layer 22 to 21 during a drag; ActionUp puts them back on 22.
	/// </summary>
	public List<GameObject> m_MountObjects = new List<GameObject>();
	
	[HideInInspector] public GameObject m_AudioSource;
	
	public int m_IdleIndex;
	public Animator m_EmotionsPlayer;

	[HideInInspector] public bool isSceneCharater;
	[HideInInspector] public bool isPutIntoGui;
	[HideInInspector] public Vector3 lastPosition;
	[HideInInspector] public SnapperHolder curSnapperHolder;
	public bool isAdsCharacter;
	public int AdsCharacterNum;
	[HideInInspector] public bool isLocked;
	public SoriJongryu laughSound;
	public SoriJongryu disasterSound;
	public CharacterTriggerHand handTrigger;
	public float temperature;
	public bool isUsingLocalRotation;
	public Vector3 TargetRotation;
	public bool disableSitCatch;
	public bool isChild;
	public float guiScale;
	public float inGameScale;
	[HideInInspector] public string playAnimation;
	
	private void OnEnable()
	{
		if (m_AnimationStateName != string.Empty && m_Animator != null)
		{
			m_Animator.SetBool(m_AnimationStateName, m_AnimationStateValue);
		}
		
		StartCoroutine(LateStart());
	}
	
	public void RecalculateAnimator(bool force = false)
	{
		bool init = force;
		
		if (m_Animator == null)
		{
			return;
		}
		
		if (m_Animator.GetLayerWeight(1) > 0f)
		{
			init = true;
		}
		
		if (m_Animator.GetLayerWeight(2) > 0f)
		{
			init = true;
		}
		
		if (m_Animator.GetLayerWeight(3) > 0f)
		{
			init = true;
		}
		
		if (m_AnimationStateName != string.Empty)
		{
			init = true;
		}
	}
	
	private void Awake()
	{
		m_Animator = this.GetComponent<Animator>();
	}

	protected override void Start()
	{
		base.Start ();
		
		// Ads characters not yet possible get a PlayAdsButton child, scaled to 0.007 and offset
		// -0.006 on z, and are marked locked.
		if (isAdsCharacter) 
		{
			if (JungangJojulja._Instance.localData.IsCharacterPossible (AdsCharacterNum)) 
			{
				isLocked = false; 
			}
			else 
			{
				GameObject button = Instantiate (Singleton<BGHelper>.Instance.CharacterAdsButton, transform) as GameObject;
				button.transform.localPosition = new Vector3 (0, 0, -0.006f);
				button.transform.localScale = new Vector3 (0.007f, 0.007f, 0.007f);
				button.GetComponent<PlayAdsButton> ().character = this;
				button.GetComponent<PlayAdsButton> ().cNum = AdsCharacterNum;
				isLocked = true;
			}
		}
		
		SetAnimationCurState ("Idle");
		SetAnimationCurMotionState ("Idle");
		
		m_IdleIndex = UnityEngine.Random.Range(1, 1);
		m_Animator.SetInteger("IdleNum", m_IdleIndex);
		m_BodyTrigger = this.transform.Find("Body/BodyTrigger").GetComponent<JuingongTrigger>();
		m_SleepParticle = transform.Find ("Body/root/bone2/hips2/hips3/hips4/head/Particle_sleeping").GetComponent<ParticleSystem> ();
		
		
		// Expressions are played on the main animator, replacing any inspector value.
		m_EmotionsPlayer = m_Animator;
		
		StartCoroutine(LateStart());
		
		// Registers the character in the scene list unless it is in the GUI list or is marked as a
		// scene character.
		if(!JungangJojulja._Instance.m_CharSelectionR.m_CharactersInGUI.Contains(this) && !isSceneCharater)
		{
			JungangJojulja._Instance.m_CharSelectionR.m_CharactersInScene.Add(this);
		}
	}
	
	protected virtual void Update()
	{	
		base.Update ();

		// Eases the rotation each frame toward TargetRotation, or back to identity, at rate
		// deltaTime*10. ActionUp clears the flag, so released characters straighten.
		if(isUsingLocalRotation)
		{
			transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(TargetRotation), Time.deltaTime * 10);
		}
		else
		{
			transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * 10);
		}
	}

	
	/// <summary>
	/// Keeps the animator off for a random 0.1 to 0.7 seconds, then gives it a random speed from
	/// 0.85 to 1.1, so characters started together do not animate in step.
	/// </summary>
	private IEnumerator LateStart()
	{
		m_Animator.enabled = false;
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.7f));
		m_Animator.enabled = true;
		m_Animator.speed = UnityEngine.Random.Range(0.85f, 1.1f);
		RecalculateAnimator(true);
		yield return 0;
	}
	
	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		if (obj == null)
		{
			return;
		}
		
		// Only objects on layers 14, 21, 0 or 22 change layer; others keep theirs, but their
		// children are still visited.
		if(obj.layer == 14 || obj.layer ==21 || obj.layer == 0 || obj.layer == 22)
		{
			// Mount objects are recorded so that ActionUp can restore layer 22 after the general
			// move to 14.
			if(obj.layer == 22 && newLayer == 21)
			{
				m_MountObjects.Add(obj);
			}
			obj.layer = newLayer;
		}
		
		foreach (Transform t in obj.transform)
		{
			if (t != null)
			{
				SetLayerRecursively(t.gameObject, newLayer);
			}
		}
	}
	
	private void AddDragSpeed(float value, ref List<float> array)
	{
		// Once ten values are held, shifts every entry one place left and writes the newest at
		// index 9; example: [1..10] plus 11 gives [2..11].
		if (array.Count >= 10)
		{
			for (int i = 0; i < array.Count-1; i++)
			{
				array[i] = array[i + 1];
			}
			array[9] = value;
		}
		else
		{
			array.Add(value);
		}
	}
	
	private void FillDragSpeed(float value, ref List<float> array)
	{
		// Overwrites existing entries only; the count stays the same.
		for (int i = 0; i < array.Count; i++)
		{
			array[i] = value;
		}
	}
	
	private float GetAverageDragPower(ref List<float> array)
	{
		float sum = 0f;
		for (int i = 0; i < array.Count; i++)
		{
			sum += array[i];
		}
		// An empty list divides by 1 and yields 0.
		return sum / (array.Count != 0 ? array.Count : 1f);
	}

	// mouse
	public override void ActionDown(Vector3 mousePosition)
	{
		if(isLocked)
			return;
		
		base.ActionDown(mousePosition);
		
		// Layer 21 marks the held character; ActionUp puts it back on 14.
		SetLayerRecursively(this.gameObject, 21);
		RecalculateAnimator(true);
		
		JungangJojulja._Instance.m_CharSelectionR.m_curSelectedChar = this;
		
		// Uses the GUI camera while in the GUI and the main camera otherwise, the same cameras
		// ActionStay converts with, so the grab point stays under the pointer.
		if (m_InGUI)
		{
			m_MovedToGame = false;
			m_StartDragOffset = JungangJojulja._Instance.m_CharSelectionR.m_Camera.ScreenToWorldPoint(mousePosition) - this.transform.position;
		}
		else
		{
			m_MovedToGame = true;
			m_StartDragOffset = Camera.main.ScreenToWorldPoint(mousePosition) - this.transform.position;
		}
		
		// Only a drag started in the GUI fades the drag layer in here; in the scene,
		// ProcessDragging raises it.
		if(!m_InGUI)
			return;
		
		StartCoroutine(MoveToLayerWeight(1f));
	}
	
	public override void ActionStay(Vector3 mousePosition)
	{
		if (isLocked)
			return;
		
		if (!m_CanDrag)
		{
			return;
		}

		isDragging = true;
		
		Vector3 newPos = Vector3.zero;
		// In the GUI, the position comes from the GUI camera at a fixed z of -0.5. Leaving the GUI
		// area while the selection panel is open hands the character to the game and recomputes
		// the position with the main camera.
		if (m_InGUI)
		{
			newPos = JungangJojulja._Instance.m_CharSelectionR.m_Camera.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;
			newPos.z = -0.5f;
			
			if (!JungangJojulja._Instance.m_Inputs.IsInGUIArea(newPos, m_InGUI) && JungangJojulja._Instance.m_CharSelectionR.m_Opened)
			{
				m_MovedToGame = true;
				JungangJojulja._Instance.m_CharSelectionR.MoveCharactersToGame(this, mousePosition, false);
				newPos = Camera.main.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;
			}
		}
		else
		{
			base.ActionStay(mousePosition);
			newPos = Camera.main.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;
			
			// The reverse hand-over: entering the GUI area moves the character into the selection
			// panel and recomputes the position with the GUI camera.
			if (JungangJojulja._Instance.m_Inputs.IsInGUIArea(newPos, m_InGUI) && JungangJojulja._Instance.m_CharSelectionR.m_Opened)
			{
				m_MovedToGame = false;
				JungangJojulja._Instance.m_CharSelectionR.MoveCharacterToGUI(this, mousePosition, false);
				JungangJojulja._Instance.m_CharSelectionR.FindPosition(this, newPos);
				newPos = JungangJojulja._Instance.m_CharSelectionR.m_Camera.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;
			}
		}
		
		if (m_MovedToGame)
		{
			ProcessDragging();
		}
		
		// In the scene, the position goes through GetOrderedPosition for the Selected z layer and
		// floor, and then z is forced to -17.
		if (m_CanOrderWhileDragging && !m_InGUI)
		{
			Vector3 orderedPosition = GetOrderedPosition(newPos, ZLayer.Selected, m_Floor);
			orderedPosition.z = -17f;
			this.transform.position = orderedPosition;
		}
		else
		{
			this.transform.position = newPos;
		}
	}
	
	public override void ActionUp(Vector3 mousePosition)
	{
		if (isLocked)
			return;

		isUsingLocalRotation = false;
		TargetRotation = new Vector3 (0f, 0f, 0f);
		isDragging = false;

		JungangJojulja._Instance.m_Sounds.PlayOneShot (SoriJongryu.ActionUp);
		StartCoroutine(MoveToLayerWeight(0f));
		SetLayerRecursively(this.gameObject, 14);
		
		JungangJojulja._Instance.m_CharSelectionR.m_curSelectedChar = null;
		if (m_InGUI)
		{
			JungangJojulja._Instance.m_CharSelectionR.ReleaseUpCharacter();
		}
		
		// Runs after the recursive move to 14, which also changed the mount objects, so that they
		// end on 22 again.
		for (int i = 0; i < m_MountObjects.Count; i++)
		{
			m_MountObjects[i].layer = 22;
		}

		m_MountObjects.Clear();
		
		base.ActionUp(mousePosition);
	}
	
	private bool CanSlide()
	{
		// Uses the first BaneungMulchae component and returns true when it has no closest extra-up
		// event.
		BaneungMulchae script = this.GetComponents<BaneungMulchae>()[0];
		return script.GetClosestEvent(ref script.m_ExtraUpEvent, false, false) == null;
	}

	public void SetAnimationCurState(string name)
	{
		// Names without a case leave the state unchanged; SitDownWood sets disableSitCatch and
		// Idle clears it.
		switch(name)
		{
		case "SitDown": curStateTypes = StateTypes.SitDown; break;
		case "LieOnMat": curStateTypes = StateTypes.LieOnMat; break;
		case "LieOnParasol": curStateTypes = StateTypes.LieOnParasol; break;
		case "SitDownWood": curStateTypes = StateTypes.SitDownWood; disableSitCatch = true; break;
		case "Guitar":curStateTypes = StateTypes.Guitar; break;
		case "Dance":curStateTypes = StateTypes.Dance; break;
		case "Board":curStateTypes = StateTypes.Board; break;
		case "GuiChange":curStateTypes = StateTypes.GuiChange; break;
		case "Swimming":curStateTypes = StateTypes.Swimming; break;
		case "DrinkAction":curStateTypes = StateTypes.DrinkAction; break;
		case "Idle":curStateTypes = StateTypes.Idle; disableSitCatch = false; break;
		case "SitDownHouse":curStateTypes = StateTypes.SitDownHouse; break;
		}
	}

	public void SetAnimationCurMotionState(string name)
	{
		// Names without a case leave the motion state unchanged.
		switch(name)
		{
		case "Eat": curStateMotionTypes = ExpressionType.Eat; break;
		case "Sleep": curStateMotionTypes = ExpressionType.Sleep; break;
		case "Smile":curStateMotionTypes = ExpressionType.Smile; break;
		case "Frown":curStateMotionTypes = ExpressionType.Frown; break;
		case "Neutral":curStateMotionTypes = ExpressionType.Neutral; break;
		}
	}

	private void ProcessDragging()
	{
		// Continues only while layer 1 is in Idle or in a transition.
		if (!m_Animator.GetCurrentAnimatorStateInfo(1).IsName("Idle") && !m_Animator.IsInTransition(1))
		{
			return;
		}
		
		if (m_DragLayerWeight != 1f)
		{
			// At 2 per second, the layer goes from 0 to 1 in half a second.
			m_DragLayerWeight = Mathf.MoveTowards(m_DragLayerWeight, 1f, Time.deltaTime * 2f);
			m_Animator.SetLayerWeight(3, m_DragLayerWeight);
		}
		
		Vector2 delta = JungangJojulja._Instance.m_Inputs.GetDelta(JungangJojulja._Instance.m_Inputs.GetDraggID(this.gameObject));
		
		// Deltas are scaled by 1.5 and clamped to ±50; example: delta.x 40 gives 60, clamped to
		// 50.
		float horizontal = Mathf.Clamp(delta.x * 1.5f, -50f, 50f);
		float vertical = Mathf.Clamp(delta.y * 1.5f, -50f, 50f);
		
		AddDragSpeed(horizontal, ref m_HorizontalValues);
		AddDragSpeed(vertical, ref m_VerticalValues);
		
		m_AnimationDragPower.x = Mathf.MoveTowards(m_AnimationDragPower.x, GetAverageDragPower(ref m_HorizontalValues), Time.deltaTime * 100f);
		m_AnimationDragPower.y = Mathf.MoveTowards(m_AnimationDragPower.y, GetAverageDragPower(ref m_VerticalValues), Time.deltaTime * 100f);
		
		
		// These assignments replace the smoothed values above, so the animator receives this
		// frame's clamped deltas.
		m_AnimationDragPower.x = horizontal;
		m_AnimationDragPower.y = vertical;
		
		m_Animator.SetFloat("DragPowerHorizontal", m_AnimationDragPower.x);
		m_Animator.SetFloat("DragPowerVertical", m_AnimationDragPower.y);
	}
	
	public void StopSound()
	{
		// The m_AudioSource object stands for a playing sound; IsPlayingSound checks it and
		// StopSound destroys it.
		if (m_AudioSource == null)
		{
			return;
		}
		
		GameObject.Destroy(m_AudioSource);
	}
	
	public bool IsPlayingSound()
	{
		return (m_AudioSource != null);
	}
	
	public void SetAnimatorState(string name, bool value)
	{
		m_Animator.SetBool(name, value);
		// Stored so OnEnable can set the same bool again after the object is re-enabled.
		m_AnimationStateName = name;
		m_AnimationStateValue = value;
		
		RecalculateAnimator(false);
	}
	
	public void SetAnimatorStateMoment(string name)
	{
		StartCoroutine(SetAnimatorStateMomentCo(name));
	}
	
	public void SetFacialExpression(ExpressionType type)
	{
		m_CurrentEmotion = type;
		m_EmotionsPlayer.Play(type.ToString());
	}

	public void PlayFacialExpression(ExpressionType type, Color c = new Color())
	{
		StartCoroutine(DelayedExpression (type, c));
	}

	public void PlayFacialMomentExpression(ExpressionType type)
	{
		StartCoroutine (MomentExpressionCo(type));
	}
	
	public void PlayFacialExpressionFast(ExpressionType type, Color c = new Color())
	{
		StopSound ();

		m_CurrentEmotion = type;
		
		// Non-neutral expressions are marked Neutral again after 0.01 seconds, while the animation
		// keeps playing.
		if (type != ExpressionType.Neutral)
		{
			StartCoroutine (ResetExpressionState (0.01f));
		}

		m_EmotionsPlayer.Play(type.ToString());

		if (type == ExpressionType.Eat)
		{
			// Eating spawns EatingParticle at the mouth, offset by -3 on z and rotated 90 degrees
			// on x.
			JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.EatingParticle, mouthTrs.position + new Vector3(0, 0, -3), Quaternion.Euler(new Vector3(90, 0, 0)), 4);
		}
	}

	public void CloseEyes()
	{
		transform.Find ("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator> ().SetBool ("Close", true);
	}

	public void OpenEyes()
	{
		transform.Find ("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator> ().SetBool ("Close", false);
	}
	
	public float GetClipLength(string clipName)
	{
		// Scans all clips of the controller; the last one with the exact name wins, and 0 is
		// returned when none matches.
		AnimationClip[] clips = m_Animator.runtimeAnimatorController.animationClips;
		float result = 0f;
		foreach (AnimationClip clip in clips)
		{
			if (clip.name == clipName)
			{
				result = clip.length;
			}
		}
		return result;
	}
	
	private IEnumerator SetAnimatorStateMomentCo(string name)
	{
		m_Animator.SetBool(name, true);
		m_AnimationStateName = name;
		m_AnimationStateValue = true;
		
		RecalculateAnimator(false);
		SetAnimationCurState(name);
		
		// Waits for the length of the clip that has the bool's name, so a missing clip gives a
		// zero wait; then clears the bool and returns to Idle.
		yield return new WaitForSeconds(GetClipLength(name));
		
		m_Animator.SetBool(name, false);
		m_AnimationStateName = name;
		m_AnimationStateValue = false;
		
		RecalculateAnimator(false);
		SetAnimationCurState ("Idle");
		yield return null;
	}
	
	private IEnumerator DelayedExpression(ExpressionType type, Color c = new Color())
	{
		// Delays the expression by 0.3 seconds.
		yield return new WaitForSeconds(0.3f);
		
		m_EmotionsPlayer.Play(type.ToString());
		
		yield return null;
	}

	private IEnumerator MomentExpressionCo(ExpressionType type)
	{
		if (m_EmotionsPlayer != null) 
		{
			m_EmotionsPlayer.Play (type.ToString());
		}
		
		if (type == ExpressionType.Smile) 
		{
			JungangJojulja._Instance.m_Sounds.PlayOneShot(laughSound);
		}

		// A smile also plays laughSound; after 0.6 seconds the face returns to Neutral.
		yield return new WaitForSeconds(0.6f);

		m_EmotionsPlayer.Play ("Neutral");
		yield return null;
	}

	private IEnumerator EatParticles(Color c)
	{

		m_MouthParticle.Play();
		yield return new WaitForSeconds(1f);
		m_MouthParticle.Stop();
		
		yield return null;
	}

	private IEnumerator ResetExpressionState(float delay)
	{
		yield return new WaitForSeconds(delay);

		m_CurrentEmotion = ExpressionType.Neutral;

		yield return null;
	}
	
	private IEnumerator MoveToLayerWeight(float weight)
	{
		// Setting the target first lets an older fade see the change and stop.
		m_DragLayerTarget = weight;
		if (m_Animator != null)
		{
			// Clears both drag histories and starts from the animator's actual layer 3 weight.
			FillDragSpeed(0f, ref m_HorizontalValues);
			FillDragSpeed(0f, ref m_VerticalValues);
			m_DragLayerWeight = m_Animator.GetLayerWeight(3);
		}else
			yield return null;
		
		// Runs until the weight reaches the target exactly; MoveTowards lands on it, so the loop
		// ends. A fade toward another target started meanwhile ends this one.
		while (m_DragLayerWeight != weight && m_DragLayerTarget == weight)
		{
			
			// Each frame, drag power drifts toward zero at 1 per second and the weight moves at 5
			// per second, so going from 0 to 1 takes 0.2 seconds.
			m_AnimationDragPower = Vector2.MoveTowards(m_AnimationDragPower, Vector2.zero, Time.deltaTime * 1f);
			m_Animator.SetFloat("DragPowerHorizontal", m_AnimationDragPower.x);
			m_Animator.SetFloat("DragPowerVertical", m_AnimationDragPower.y);
			m_DragLayerWeight = Mathf.MoveTowards(m_DragLayerWeight, weight, Time.deltaTime * 5f);
			m_Animator.SetLayerWeight(3, m_DragLayerWeight);
			yield return null;
		}
		
		RecalculateAnimator(false);
		
		yield return null;
	}
}
