// Stand-in for EnhancedUI's EnhancedScroller: a horizontal list of cell views that its delegate makes.
// ReloadData asks the delegate for the cell count and each cell; GetCellView reuses a recycled cell or
// clones the prefab. The cell at ScrollPosition stands at the scroller's centre; a drag scrolls the list
// by its length, and with snapping on the list comes to rest on the nearest cell.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public int dataIndex;
		public int cellIndex;
	}

	public class EnhancedScroller : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public bool snapping;
		public IEnhancedScrollerDelegate Delegate;

		readonly List<EnhancedScrollerCellView> active = new List<EnhancedScrollerCellView>();
		readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();
		bool dragging;

		/// <summary>
		/// Where the list is scrolled to: the summed sizes of the cells before the one at the centre,
		/// kept between the first cell and the last.
		/// </summary>
		public float ScrollPosition { get; private set; }

		public void ReloadData()
		{
			foreach (EnhancedScrollerCellView cell in active)
			{
				cell.gameObject.SetActive(false);
				recycled.Add(cell);
			}
			active.Clear();
			int count = Delegate.GetNumberOfCells(this);
			for (int i = 0; i < count; i++)
			{
				EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
				cell.dataIndex = i;
				cell.cellIndex = i;
				cell.transform.SetParent(transform, false);
				cell.transform.localPosition = Vector3.zero;
				cell.gameObject.SetActive(true);
				active.Add(cell);
			}
			ScrollTo(ScrollPosition);
		}

		public void JumpToDataIndex(int dataIndex) { ScrollTo(Offset(dataIndex)); }

		float Offset(int dataIndex)
		{
			float offset = 0;
			for (int i = 0; i < dataIndex; i++)
				offset += Delegate.GetCellViewSize(this, i);
			return offset;
		}

		/// <summary>
		/// Scrolls within the list and lays the cells out from there, each keeping its own height.
		/// </summary>
		void ScrollTo(float position)
		{
			ScrollPosition = Math.Max(0, Math.Min(position, Offset(active.Count - 1)));
			foreach (EnhancedScrollerCellView cell in active)
				cell.transform.localPosition = new Vector3(Offset(cell.dataIndex) - ScrollPosition, cell.transform.localPosition.y, 0);
		}

		public void OnBeginDrag(PointerEventData data) { dragging = true; }

		public void OnDrag(PointerEventData data) { ScrollTo(ScrollPosition - data.delta.x); }

		public void OnEndDrag(PointerEventData data) { dragging = false; }

		void Update()
		{
			if (!snapping || dragging || active.Count == 0)
				return;
			float nearest = 0;
			for (int i = 0; i < active.Count; i++)
				if (Math.Abs(Offset(i) - ScrollPosition) < Math.Abs(nearest - ScrollPosition))
					nearest = Offset(i);
			if (nearest != ScrollPosition)
				ScrollTo(nearest);
		}

		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			if (recycled.Count > 0)
			{
				EnhancedScrollerCellView cell = recycled[0];
				recycled.RemoveAt(0);
				return cell;
			}
			return Instantiate(cellPrefab);
		}
	}
}
