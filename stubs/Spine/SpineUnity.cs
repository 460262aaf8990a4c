// Replacement of the Spine runtime members the game's scripts use (not Spine): the Unity-side
// assets and components, and the inspector attributes, which do nothing here.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		/// <summary>Host: the data this asset holds.</summary>
		public SkeletonData skeletonData;

		/// <summary>The held data (null if none); the flag changes nothing here.</summary>
		public SkeletonData GetSkeletonData(bool isUpdateReferences) => skeletonData;
	}

	public class AtlasAsset : ScriptableObject
	{
		/// <summary>Host: the atlas this asset holds.</summary>
		public Atlas atlas;

		public Atlas GetAtlas() => atlas;
	}

	/// <summary>Builds its Skeleton from the asset's data on Awake; Instantiate copies build their own.</summary>
	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		[NonSerialized] public Skeleton skeleton;

		/// <summary>Makes the skeleton when there is none (or overwrite) and the asset has data.</summary>
		public void Initialize(bool overwrite)
		{
			SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
			if ((skeleton == null || overwrite) && data != null)
				skeleton = new Skeleton(data);
		}

		protected virtual void Awake()
		{
			Initialize(false);
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		/// <summary>Never null; each instance (and Instantiate copy) has its own.</summary>
		[NonSerialized] public AnimationState state = new AnimationState();
	}

	/// <summary>Driven by an Animator (Mecanim); nothing more here.</summary>
	public class SkeletonAnimator : SkeletonRenderer
	{
	}

	[AttributeUsage(AttributeTargets.Field)] public class SpineSkin : Attribute
	{
		public SpineSkin(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SpineEvent : Attribute
	{
		public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SpineAttachment : Attribute
	{
		public SpineAttachment(string slotField = "", string dataField = "", bool includeNone = true) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SpineAtlasRegion : Attribute
	{
		public SpineAtlasRegion(string atlasAssetField = "") { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SpineSlot : Attribute
	{
		public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false, bool includeNone = false) { }
	}
}
