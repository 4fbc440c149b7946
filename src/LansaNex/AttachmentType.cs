/*
 * Four attachment kinds in lower case, numbered zero to three.
 */
using System.Xml.Serialization;

namespace LansaNex
{
	public enum AttachmentType
	{
		region = 0,
		boundingbox = 1,
		mesh = 2,
		skinnedmesh = 3
	}
}
