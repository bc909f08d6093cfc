using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using System;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// Delegate for when a cell view changes its scroller position
    /// </summary>
    /// <param name="cellView">the cell view</param>
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);

    /// <summary>
    /// Delegate for when the scroller is scrolled
    /// </summary>
    /// <param name="scroller">The scroller being used</param>
    /// <param name="val">The scroll value</param>
    /// <param name="scrollPosition">The scroll position</param>
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

    /// <summary>
    /// Delegate for when the scroller starts or stops scrolling
    /// </summary>
    /// <param name="scroller">The scroller being used</param>
    /// <param name="scrolling">Whether the scroller is scrolling or not</param>
    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);

    /// <summary>
    /// Delegate for when the scroller snaps on a cell and data index
    /// </summary>
    /// <param name="scroller">The scroller being used</param>
    /// <param name="cellIndex">The cell index the scroller snapped on</param>
    /// <param name="dataIndex">The data index the scroller snapped on</param>
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);

    /// <summary>
    /// Delegate for when the scroller starts or stops tweening
    /// </summary>
    /// <param name="scroller">The scroller being used</param>
    /// <param name="tweening">Whether the scroller is tweening or not</param>
    public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
}
