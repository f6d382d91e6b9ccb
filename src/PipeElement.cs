/*
 * One cell of the pipe puzzle grid. Its active Pipe is whichever child the sequence currently
 * shows. The file also declares the grid, array and mouse-event types specialised for this cell.
 */
using UnityEngine;

using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;


	[System.Serializable]
	public class PipeElementArray : MultiDimensionalArray<PipeElement> 
	{
		public PipeElementArray(int size) : base(size)
		{
		}
	}

	public class PipeElementEvent : GenericMouseEvent<PipeElement>
	{
	}

	[ExecuteInEditMode]
    public class PipeElementGrid : GridRepGenereic<PipeElement,PipeElementArray>
    {
    }
	
	[ExecuteInEditMode]
	public class PipeElement : ObjectSequence
	{
		public PipeElementType _elementType;
		[ReadOnly]
		public PipeElementType _oldElementType;
		
		public PipeType _type;
		public bool isConnected;

		public bool _startsFromGoodStation;
		
		public Transform _end;

		public PipeElement[] connectedNeighbors;

		[SerializeField]
		public Pipe activePipe;
		private void Awake()
		{
			// Caches the Pipe of whichever child is current at load.
			activePipe = CurrentChild.GetComponent<Pipe>();
		}

		/// <summary>
		/// Also runs in edit mode. When _elementType changes, the shown child switches to the
		/// enum's integer value and activePipe is refreshed, so enum order must match child order.
		/// </summary>
		private void Update()
		{
			if (_elementType != _oldElementType)
			{
				_oldElementType = _elementType;
				setCurrentChildIndex((int)_elementType);
				activePipe = CurrentChild.GetComponent<Pipe>();
			}
		}
	}
