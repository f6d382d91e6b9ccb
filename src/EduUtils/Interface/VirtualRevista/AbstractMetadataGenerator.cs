using UnityEngine;

namespace EduUtils.Interface.VirtualRevista.Areas.Internal
{
	// Makes the metadata of an area drawn on a page of the virtual book.
	public abstract class AbstractMetadataGenerator : ScriptableObject
	{
		public abstract string Generate(DrawnArea area, int leftPageNumber, int indexOnPage);

		public abstract void Reset();
	}
}
