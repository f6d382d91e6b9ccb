using System;

namespace EduUtils.Interface.VirtualRevista.Areas.Internal
{
	// An area drawn on an open book: on the left or the right page.
	[Serializable]
	public class DrawnArea
	{
		public enum EInAreaSide
		{
			AREA_LEFT,
			AREA_RIGHT
		}

		public EInAreaSide Side;
	}
}
