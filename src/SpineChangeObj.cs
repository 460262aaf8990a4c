/*
 * Dresses a Spine character by swapping slot attachments on its SkeletonAnimator. Work clothes,
 * gloves and shoes come from the Exskel data under the "custom" or "customB" skin, and the
 * "origin" skin of the character's own data restores them. Each list of slot names pairs by index
 * with a list of attachment names. Every swap looks up the attachment by slot, skin and name, then
 * assigns it to the live skeleton's slot. Restoring the original clothes also puts any worn glove
 * or shoe object back into the scene. Start must run first, since every swap uses the cached
 * skeleton.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineChangeObj : MonoBehaviour
{
	public static class RegionAttachmentUtilities
	{
		public static Attachment FindAttachment(SkeletonData skeleton, string slotName, string skinName, string attachmentName)
		{
			// A null or empty skinName selects the default skin.
			int index = skeleton.FindSlotIndex(slotName);
			Skin skin = (string.IsNullOrEmpty(skinName) ? skeleton.defaultSkin : skeleton.FindSkin(skinName));
			Attachment attachment = skin.GetAttachment(index, attachmentName);
			return attachment;
		}

		public static RegionAttachment NewRegionAttachment(string attachmentName, AtlasRegion region, RegionAttachment parentRegion, bool inheritDeform = true)
		{
			if (string.IsNullOrEmpty(attachmentName))
			{
				throw new System.ArgumentException("attachmentName can't be null or empty.", "attachmentName");
			}
			if (region == null)
			{
				throw new System.ArgumentNullException("region");
			}
			if (parentRegion == null)
			{
				throw new System.ArgumentNullException("parentMesh");
			}
			// Builds a bare attachment, named and pathed after attachmentName, with colour (1, 1,
			// 1, 1).
			RegionAttachment regionAttachment = new RegionAttachment(attachmentName);
			regionAttachment.Path = attachmentName;
			regionAttachment.r = 1f;
			regionAttachment.g = 1f;
			regionAttachment.b = 1f;
			regionAttachment.a = 1f;
			return regionAttachment;
		}

		public static void SetRegion(RegionAttachment attachment, AtlasRegion region, bool updateUVs = true)
		{
			attachment.RendererObject = region;
		}
	}

	public static class LinkedMeshUtilities
	{
		public static Attachment FindAttachment(Skeleton skeleton, string slotName, string skinName, string attachmentName)
		{
			int index = skeleton.FindSlotIndex(slotName);
			Skin skin = (string.IsNullOrEmpty(skinName) ? skeleton.data.defaultSkin : skeleton.data.FindSkin(skinName));
			Attachment attachment = skin.GetAttachment(index, attachmentName);
			return attachment;
		}

		public static Attachment FindAttachment(SkeletonData skeletonData, string slotName, string skinName, string attachmentName)
		{
			int index = skeletonData.FindSlotIndex(slotName);
			Skin skin = (string.IsNullOrEmpty(skinName) ? skeletonData.defaultSkin : skeletonData.FindSkin(skinName));
			Attachment attachment = skin.GetAttachment(index, attachmentName);
			return attachment;
		}

		public static MeshAttachment NewLinkedMeshAttachment(string attachmentName, AtlasRegion region, MeshAttachment parentMesh, bool inheritDeform = true)
		{
			if (string.IsNullOrEmpty(attachmentName))
			{
				throw new System.ArgumentException("attachmentName can't be null or empty.", "attachmentName");
			}
			if (region == null)
			{
				throw new System.ArgumentNullException("region");
			}
			if (parentMesh == null)
			{
				throw new System.ArgumentNullException("parentMesh");
			}
			MeshAttachment meshAttachment = new MeshAttachment(attachmentName);
			// Region data is copied without a UV update because UpdateUVs runs once below, after
			// the parent mesh and deform flag are in place.
			SetRegion(meshAttachment, region, updateUVs: false);
			meshAttachment.Path = attachmentName;
			meshAttachment.r = 1f;
			meshAttachment.g = 1f;
			meshAttachment.b = 1f;
			meshAttachment.a = 1f;
			meshAttachment.inheritDeform = inheritDeform;
			meshAttachment.ParentMesh = parentMesh;
			meshAttachment.UpdateUVs();
			return meshAttachment;
		}

		public static void SetRegion(MeshAttachment attachment, AtlasRegion region, bool updateUVs = true)
		{
			attachment.RendererObject = region;
			// Copies the atlas region's UV corners, rotation, offsets and sizes so that the mesh
			// samples the right part of the texture.
			attachment.RegionU = region.u;
			attachment.RegionV = region.v;
			attachment.RegionU2 = region.u2;
			attachment.RegionV2 = region.v2;
			attachment.RegionRotate = region.rotate;
			attachment.regionOffsetX = region.offsetX;
			attachment.regionOffsetY = region.offsetY;
			attachment.regionWidth = region.width;
			attachment.regionHeight = region.height;
			attachment.regionOriginalWidth = region.originalWidth;
			attachment.regionOriginalHeight = region.originalHeight;
			if (updateUVs)
			{
				attachment.UpdateUVs();
			}
		}
	}

	/// <summary>
	/// Paired with attachmentNameLst: slotNameLst[i] receives attachmentNameLst[i], so
	/// attachmentNameLst must be at least as long.
	/// </summary>
	public List<string> slotNameLst;

	public List<string> attachmentNameLst;

	/// <summary>
	/// Paired by index with globeAttachnameLst, as the shoes lists below are paired with each
	/// other.
	/// </summary>
	public List<string> globeSlotNameLst;

	public List<string> globeAttachnameLst;

	public List<string> shoesSlotNameLst;

	public List<string> shoesAttachnameLst;

	public string meshAttachName;

	private SkeletonAnimator skeletonAnimation;

	public SkeletonDataAsset Exskel;

	[Header("Parent/Master Mesh")]
	[SpineSkin("", "", true, false)]
	public string skinOfParent;

	public AtlasAsset atlasAsset;

	public Sprite originClothesSprite;

	public Color topClothColor;

	public Color bottomClothColor;

	/// <summary>
	/// Glove and shoe objects currently worn; PutOnOriginClothes puts them back into the scene and
	/// clears these references.
	/// </summary>
	public GameObject GlobSlot;

	public GameObject ShoesSlot;

	public void Start()
	{
		skeletonAnimation = GetComponent<SkeletonAnimator>();
	}

	public void PutOnWorkingClothes(bool isTypeA)
	{
		// Plays the dressing particle 1.3 units above the character and 0.8 toward negative z.
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, base.transform.position + new Vector3(0f, 1.3f, -0.8f), 2f);
		// isTypeA picks the attachment skin: true reads "custom" and false reads "customB" from
		// Exskel.
		string skinName = "custom";
		if (!isTypeA)
		{
			skinName = "customB";
		}
		skeletonAnimation.skeleton.SetSkin("custom");
		for (int i = 0; i < slotNameLst.Count; i++)
		{
			// Skeleton data is fetched from Exskel for each slot; the attachment is looked up
			// there but set on this character's skeleton.
			ChangeAttach(Exskel.GetSkeletonData(isUpdateReferences: true), slotNameLst[i], attachmentNameLst[i], skinName);
		}
		// The shirt is a mesh, so it goes through ChangeMesh rather than the region path.
		ChangeMesh(Exskel.GetSkeletonData(isUpdateReferences: true), "shirt", "shirt", skinName);
	}

	public void PutOnOriginClothes()
	{
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, base.transform.position + new Vector3(0f, 1.3f, -0.8f), 2f);
		skeletonAnimation.skeleton.SetSkin("origin");
		for (int i = 0; i < slotNameLst.Count; i++)
		{
			// Restores each attachment from the character's own data asset under the "origin"
			// skin.
			ChangeAttach(skeletonAnimation.skeletonDataAsset.GetSkeletonData(isUpdateReferences: true), slotNameLst[i], attachmentNameLst[i], "origin");
		}
		// The shirt is restored from the live skeleton's own skin data.
		ChangeMesh(skeletonAnimation.skeleton, "shirt", "shirt", "origin");
		if (GlobSlot != null)
		{
			GlobSlot.gameObject.SetActive(value: true);
			// The worn glove object reappears at the character's position, and its reference is
			// cleared before the glove attachments are swapped back.
			GlobSlot.gameObject.transform.position = base.transform.position;
			GlobSlot = null;
			PutOffGlobes();
		}
		if (ShoesSlot != null)
		{
			ShoesSlot.gameObject.SetActive(value: true);
			ShoesSlot.gameObject.transform.position = base.transform.position;
			ShoesSlot = null;
			PutOffShoes();
		}
	}

	public void PutOnGlobes(bool isTypeA)
	{
		// Gloves get the particle at body height, without the 1.3 lift used for clothes.
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, base.transform.position + new Vector3(0f, 0f, -0.8f), 2f);
		string skinName = "custom";
		if (!isTypeA)
		{
			skinName = "customB";
		}
		for (int i = 0; i < globeSlotNameLst.Count; i++)
		{
			ChangeAttach(Exskel.GetSkeletonData(isUpdateReferences: true), globeSlotNameLst[i], globeAttachnameLst[i], skinName);
		}
	}

	public void PutOffGlobes()
	{
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, base.transform.position + new Vector3(0f, 0f, -0.8f), 2f);
		for (int i = 0; i < globeSlotNameLst.Count; i++)
		{
			ChangeAttach(skeletonAnimation.skeletonDataAsset.GetSkeletonData(isUpdateReferences: true), globeSlotNameLst[i], globeAttachnameLst[i], "origin");
		}
	}

	public void PutOnShoes()
	{
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, base.transform.position + new Vector3(0f, 0f, -0.8f), 2f);
		for (int i = 0; i < shoesSlotNameLst.Count; i++)
		{
			ChangeAttach(Exskel.GetSkeletonData(isUpdateReferences: true), shoesSlotNameLst[i], shoesAttachnameLst[i], "custom");
		}
	}

	public void PutOffShoes()
	{
		// Unlike the other swaps, no particle is played here.
		for (int i = 0; i < shoesSlotNameLst.Count; i++)
		{
			ChangeAttach(skeletonAnimation.skeletonDataAsset.GetSkeletonData(isUpdateReferences: true), shoesSlotNameLst[i], shoesAttachnameLst[i], "origin");
		}
	}

	public void ChangeAttach(SkeletonData skeleton, string slotName, string attachName, string skinName)
	{
		// The as cast gives null when the found attachment is not a RegionAttachment, and that
		// null is what gets assigned to the slot.
		RegionAttachment attachment = RegionAttachmentUtilities.FindAttachment(skeleton, slotName, skinName, attachName) as RegionAttachment;
		skeletonAnimation.skeleton.FindSlot(slotName).Attachment = attachment;
	}

	public void ChangeMesh(Skeleton skeleton, string slotName, string attachName, string skinName)
	{
		// Searches the live skeleton's skin data; a result that is not a mesh becomes null, as in
		// ChangeAttach.
		MeshAttachment attachment = LinkedMeshUtilities.FindAttachment(skeletonAnimation.skeleton, slotName, skinName, attachName) as MeshAttachment;
		skeletonAnimation.skeleton.FindSlot(slotName).Attachment = attachment;
	}

	public void ChangeMesh(SkeletonData skeletonData, string slotName, string attachName, string skinName)
	{
		// Same swap, but the mesh comes from the given data, such as Exskel's.
		MeshAttachment attachment = LinkedMeshUtilities.FindAttachment(skeletonData, slotName, skinName, attachName) as MeshAttachment;
		skeletonAnimation.skeleton.FindSlot(slotName).Attachment = attachment;
	}
}
