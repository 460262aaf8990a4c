/*
 * Replaces an attachment on a Spine skeleton at startup. Start looks up a region attachment by
 * slot, skin and name in the SkeletonData of Exskel, which is a separate data asset, and puts it
 * on the slot of the same name in the SkeletonAnimator's live skeleton. Two nested static helper
 * classes find attachments by slot and skin, build new region or linked mesh attachments, and copy
 * AtlasRegion data onto them. Start calls only RegionAttachmentUtilities.FindAttachment. The Spine
 * attributes on the string fields let the inspector offer pickers for slots, skins, attachments
 * and atlas regions.
 */
using UnityEngine;
using System.Collections;

using Spine.Unity;
using Spine;

public class LinkedMesh : MonoBehaviour {
	public static class RegionAttachmentUtilities {
		/// <summary>
		/// Resolves the slot index first, then the skin: an empty or null skinName falls back to
		/// the default skin, and any other name is looked up. The result is whatever attachment
		/// that skin holds under that slot and name, and the caller casts it.
		/// </summary>
		public static Attachment FindAttachment (SkeletonData skeleton, string slotName, string skinName,
			string attachmentName) {
			int slotIndex = skeleton.FindSlotIndex(slotName);
			Skin skin = string.IsNullOrEmpty(skinName) ? skeleton.defaultSkin : skeleton.FindSkin(skinName);
			Attachment attachment = skin.GetAttachment(slotIndex, attachmentName);
			return attachment;
		}



		/// <summary>
		/// Creates a blank Region.</summary>
		public static RegionAttachment NewRegionAttachment (
			string attachmentName, AtlasRegion region, RegionAttachment parentRegion, bool inheritDeform = true) {

			// Validate parameters
			if (string.IsNullOrEmpty(attachmentName))
				throw new System.ArgumentException("attachmentName can't be null or empty.", "attachmentName");
			if (region == null)
				throw new System.ArgumentNullException("region");
			if (parentRegion == null)
				throw new System.ArgumentNullException("parentMesh");

			// Create and initialize new attachment.
			var newRegion =  new RegionAttachment(attachmentName) {
				Path = attachmentName,
				r = 1,
				g = 1,
				b = 1,
				a = 1,
			};
			// The returned attachment carries its name as its Path and an opaque white tint of
			// 1,1,1,1.
			return newRegion;
		}


		/// <summary>
		/// Sets the renderer object of the attachment to an AtlasRegion.</summary>
		public static void SetRegion (RegionAttachment attachment, AtlasRegion region,
			bool updateUVs = true) {
			// Only the renderer object is set here, and the region's UV and size fields are not
			// copied as the mesh version below does.
			attachment.RendererObject = region;
		
					
			Debug.Log(region);
		}
	}
	public static class LinkedMeshUtilities {
		/// <summary>
		/// Same lookup as the region helper, but it starts from a runtime Skeleton and reads the
		/// skins from its data.
		/// </summary>
		public static Attachment FindAttachment (Skeleton skeleton, string slotName, string skinName,
			string attachmentName) {
			int slotIndex = skeleton.FindSlotIndex(slotName);
			Skin skin = string.IsNullOrEmpty(skinName) ? skeleton.data.defaultSkin : skeleton.data.FindSkin(skinName);
			Attachment attachment = skin.GetAttachment(slotIndex, attachmentName);
			return attachment;
		}



		/// <summary>
		/// Creates a blank LinkedMesh.</summary>
		public static MeshAttachment NewLinkedMeshAttachment (
			string attachmentName, AtlasRegion region, MeshAttachment parentMesh, bool inheritDeform = true) {

			// Validate parameters
			if (string.IsNullOrEmpty(attachmentName))
				throw new System.ArgumentException("attachmentName can't be null or empty.", "attachmentName");
			if (region == null)
				throw new System.ArgumentNullException("region");
			if (parentMesh == null)
				throw new System.ArgumentNullException("parentMesh");

			// Create and initialize new attachment.
			// Base region properties will be set by SetRegion.
			var newLinkedMesh =  new MeshAttachment(attachmentName);
			// SetRegion is told to skip UpdateUVs here, so UpdateUVs runs once at the end, after
			// both the region bounds and ParentMesh are set.
			SetRegion(newLinkedMesh, region, false);
			newLinkedMesh.Path = attachmentName;
			newLinkedMesh.r = 1f;
			newLinkedMesh.g = 1f;
			newLinkedMesh.b = 1f;
			newLinkedMesh.a = 1f;
			// inheritDeform comes from the caller and defaults to true.
			newLinkedMesh.inheritDeform = inheritDeform;
			newLinkedMesh.ParentMesh = parentMesh;
			newLinkedMesh.UpdateUVs();
			return newLinkedMesh;
		}


		/// <summary>
		/// Sets the Attachment fields and vertex offset calculations using an AtlasRegion.</summary>
		public static void SetRegion (MeshAttachment attachment, AtlasRegion region,
			bool updateUVs = true) {
			// Copies the atlas region's UV bounds (u,v to u2,v2), rotation flag, trim offsets, and
			// packed and original sizes onto the mesh, so its UVs can be mapped into that
			// rectangle.
			attachment.RendererObject = region;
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

			// Callers that set more fields afterwards pass false and call UpdateUVs themselves, as
			// NewLinkedMeshAttachment does.
			if (updateUVs)
				attachment.UpdateUVs();
		}
	}



	private SkeletonAnimator skeletonAnimation;

	[Spine.Unity.SpineSlot(containsBoundingBoxes: false, includeNone: true)]
	public string slotName;

	[Spine.Unity.SpineSlot(containsBoundingBoxes: false, includeNone: true)]
	public string slotName2;

	[Header("Parent/Master Mesh")]
	[SpineSkin] public string skinOfParent;
	[SpineAttachment(slotField: "slotName")]
	public string parentAttachment;

	[SpineAttachment(slotField: "slotName2")]
	public string parentAttachment2;


	/// <summary>
	/// Holds the skeleton data that Start searches for the parent attachment, which is separate
	/// from the skeleton on this GameObject's SkeletonAnimator.
	/// </summary>
	public SkeletonDataAsset Exskel;
	public AtlasAsset atlasAsset;
	[SpineAtlasRegion("")]
	public string regionName;

	[SpineAtlasRegion("")]
	public string regionName2;

	[SpineAtlasRegion("")]
	public string anotherRegionForFun;
	[SpineAtlasRegion("")]
	public string anotherRegionForFun2;

	[Header("New Linked Mesh")]
	public string linkedMeshName = "New Linked Mesh";
	public string regionAttachName = "New Attach";

	IEnumerator Start () {
		skeletonAnimation = GetComponent<SkeletonAnimator>();
		var meshAttachment = LinkedMesh.RegionAttachmentUtilities.FindAttachment(Exskel.GetSkeletonData(true),
			slotName2, skinOfParent, parentAttachment2) as RegionAttachment;
		// The as-cast yields null both when no attachment is found and when the one found is not a
		// RegionAttachment, and in either case the coroutine stops.
		if (meshAttachment == null) {
			Debug.LogError(this.parentAttachment2 + " in [" + this.skinOfParent + "] is not a MeshAttachment.");
			yield break;
		}

		// Find the atlas region.
		var region = atlasAsset.GetAtlas().FindRegion(regionName2);

		// Create a region attachment.
		var linkedRegionAttachment = new RegionAttachment(regionAttachName);

		var slotIndex = skeletonAnimation.skeleton.FindSlotIndex(this.slotName2);

		var skin = skeletonAnimation.skeleton.skin;
		 // The attachment taken from Exskel's data is placed directly on the live slot named
		 // slotName2 and replaces whatever that slot showed.
		 skeletonAnimation.skeleton.FindSlot(this.slotName2).Attachment = meshAttachment;
	}

}
