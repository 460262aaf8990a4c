// Replacement of the Spine runtime members the game's scripts use (not Spine): skeleton data, skins,
// slots and animation tracks kept in memory. Nothing is loaded from files and nothing is drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
	/// <summary>Slot names by index and the skins; a host or test fills these.</summary>
	public class SkeletonData
	{
		public readonly List<string> slotNames = new List<string>();
		public readonly List<Skin> skins = new List<Skin>();
		public Skin defaultSkin;

		/// <summary>-1 when absent.</summary>
		public int FindSlotIndex(string slotName) => slotNames.IndexOf(slotName);

		/// <summary>Looks in skins, then at defaultSkin; null when absent.</summary>
		public Skin FindSkin(string skinName)
			=> skins.Find(s => s.Name == skinName) ?? (defaultSkin != null && defaultSkin.Name == skinName ? defaultSkin : null);
	}

	/// <summary>Attachments by slot index and name, in the order they were added.</summary>
	public class Skin
	{
		readonly List<(int slotIndex, string name, Attachment attachment)> entries = new List<(int, string, Attachment)>();

		public Skin(string name) => Name = name;

		public string Name { get; }

		/// <summary>Adds the attachment, replacing one under the same slot and name.</summary>
		public void SetAttachment(int slotIndex, string name, Attachment attachment)
		{
			int i = entries.FindIndex(e => e.slotIndex == slotIndex && e.name == name);
			if (i >= 0)
				entries[i] = (slotIndex, name, attachment);
			else
				entries.Add((slotIndex, name, attachment));
		}

		/// <summary>Null when absent.</summary>
		public Attachment GetAttachment(int slotIndex, string name)
			=> entries.Find(e => e.slotIndex == slotIndex && e.name == name).attachment;

		/// <summary>The first attachment added for the slot, or null.</summary>
		internal Attachment FirstAttachment(int slotIndex) => entries.Find(e => e.slotIndex == slotIndex).attachment;
	}

	public class Slot
	{
		public Slot(string name) => Name = name;

		public string Name { get; }
		public Attachment Attachment { get; set; }
	}

	/// <summary>One Slot per slot name of the data, starting with the default skin's attachments.</summary>
	public class Skeleton
	{
		public SkeletonData data;
		public Skin skin;
		public readonly List<Slot> slots = new List<Slot>();

		public Skeleton(SkeletonData data)
		{
			this.data = data ?? throw new ArgumentNullException("data");
			foreach (string slotName in data.slotNames)
				slots.Add(new Slot(slotName));
			if (data.defaultSkin != null)
				AttachFrom(data.defaultSkin);
		}

		public int FindSlotIndex(string slotName) => data.FindSlotIndex(slotName);

		/// <summary>Null when absent.</summary>
		public Slot FindSlot(string slotName) => slots.Find(s => s.Name == slotName);

		/// <summary>Makes the named skin current: each slot it has an attachment for takes the first
		/// one, the other slots keep theirs. An unknown name throws.</summary>
		public void SetSkin(string skinName)
		{
			skin = data.FindSkin(skinName) ?? throw new ArgumentException("Skin not found: " + skinName, "skinName");
			AttachFrom(skin);
		}

		void AttachFrom(Skin from)
		{
			for (int i = 0; i < slots.Count; i++)
				slots[i].Attachment = from.FirstAttachment(i) ?? slots[i].Attachment;
		}
	}

	public class TrackEntry
	{
		public float timeScale = 1f, mixTime, mixDuration;
		public bool loop;

		public TrackEntry(int trackIndex, string animationName, bool loop)
		{
			TrackIndex = trackIndex;
			AnimationName = animationName;
			this.loop = loop;
		}

		public int TrackIndex { get; }
		public string AnimationName { get; }

		/// <summary>The mixDuration field.</summary>
		public float MixDuration { get => mixDuration; set => mixDuration = value; }
	}

	/// <summary>The entry set last on each track; nothing is played.</summary>
	public class AnimationState
	{
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		/// <summary>Puts a new entry on the track in place of the current one and returns it.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			if (trackIndex < 0)
				throw new ArgumentOutOfRangeException("trackIndex");
			if (string.IsNullOrEmpty(animationName))
				throw new ArgumentException("animationName can't be null or empty.", "animationName");
			while (tracks.Count <= trackIndex)
				tracks.Add(null);
			return tracks[trackIndex] = new TrackEntry(trackIndex, animationName, loop);
		}

		/// <summary>Null when nothing was set on the track.</summary>
		public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
	}
}
