/*
 * Factory contract that creates region, mesh, skinned mesh and bounding box attachments for a Skin
 * by name; only the first three take a path.
 */
using System.Xml.Serialization;


namespace LansaNex
{
	public interface AttachmentLoader
	{
		RegionAttachment NewRegionAttachment(Skin skin, string name, string path);

		MeshAttachment NewMeshAttachment(Skin skin, string name, string path);

		SkinnedMeshAttachment NewSkinnedMeshAttachment(Skin skin, string name, string path);

		BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, string name);
	}
}
