// Replacement of the Spine runtime members the game's scripts use (not Spine): attachments and
// atlas regions as plain data. Art is a blank placeholder: no textures are read or drawn.
using System.Collections.Generic;

namespace Spine
{
	public abstract class Attachment
	{
		protected Attachment(string name) => Name = name;

		public string Name { get; }
		public override string ToString() => Name;
	}

	public class RegionAttachment : Attachment
	{
		public float r = 1f, g = 1f, b = 1f, a = 1f;

		public RegionAttachment(string name) : base(name) { }

		public string Path { get; set; }
		public object RendererObject { get; set; }
	}

	public class MeshAttachment : Attachment
	{
		public float r = 1f, g = 1f, b = 1f, a = 1f;
		public float regionOffsetX, regionOffsetY, regionWidth, regionHeight, regionOriginalWidth, regionOriginalHeight;
		public bool inheritDeform;
		/// <summary>UVs within the region (0..1, in pairs): a plain quad unless set.</summary>
		public float[] regionUVs = { 0f, 0f, 1f, 0f, 1f, 1f, 0f, 1f };
		/// <summary>UVs within the atlas page, made by UpdateUVs.</summary>
		public float[] uvs;

		public MeshAttachment(string name) : base(name) { }

		public string Path { get; set; }
		public object RendererObject { get; set; }
		public float RegionU { get; set; }
		public float RegionV { get; set; }
		public float RegionU2 { get; set; }
		public float RegionV2 { get; set; }
		public bool RegionRotate { get; set; }
		/// <summary>A linked mesh takes its regionUVs from this mesh.</summary>
		public MeshAttachment ParentMesh { get; set; }

		/// <summary>Maps the (parent's) regionUVs into the region rectangle, a quarter turn when rotated.</summary>
		public void UpdateUVs()
		{
			float[] local = ParentMesh != null ? ParentMesh.regionUVs : regionUVs;
			uvs = new float[local.Length];
			for (int i = 0; i + 1 < local.Length; i += 2)
			{
				uvs[i] = RegionU + (RegionRotate ? local[i + 1] : local[i]) * (RegionU2 - RegionU);
				uvs[i + 1] = RegionV + (RegionRotate ? 1f - local[i] : local[i + 1]) * (RegionV2 - RegionV);
			}
		}
	}

	public class AtlasRegion
	{
		public string name;
		public float u, v, u2, v2, offsetX, offsetY;
		public int width, height, originalWidth, originalHeight;
		public bool rotate;
		public override string ToString() => name;
	}

	/// <summary>Regions by name; a host or test fills the list.</summary>
	public class Atlas
	{
		public readonly List<AtlasRegion> regions = new List<AtlasRegion>();

		/// <summary>Null when absent.</summary>
		public AtlasRegion FindRegion(string name) => regions.Find(r => r.name == name);
	}
}
