// Stand-in for EnhancedUI's EnhancedScroller: a list of cell views that its delegate makes. ReloadData
// asks the delegate for the cell count and each cell; GetCellView reuses a recycled cell or clones the prefab.
using System.Collections.Generic;
using UnityEngine;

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

	public class EnhancedScroller : MonoBehaviour
	{
		public bool snapping;
		public IEnhancedScrollerDelegate Delegate;

		readonly List<EnhancedScrollerCellView> active = new List<EnhancedScrollerCellView>();
		readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();

		/// <summary>
		/// Where the list is scrolled to: the summed sizes of the cells before the jumped-to one.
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
			float offset = 0;
			for (int i = 0; i < count; i++)
			{
				EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
				cell.dataIndex = i;
				cell.cellIndex = i;
				cell.transform.SetParent(transform, false);
				cell.transform.localPosition = new Vector3(offset, 0, 0);
				cell.gameObject.SetActive(true);
				active.Add(cell);
				offset += Delegate.GetCellViewSize(this, i);
			}
		}

		public void JumpToDataIndex(int dataIndex)
		{
			ScrollPosition = 0;
			for (int i = 0; i < dataIndex; i++)
				ScrollPosition += Delegate.GetCellViewSize(this, i);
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
