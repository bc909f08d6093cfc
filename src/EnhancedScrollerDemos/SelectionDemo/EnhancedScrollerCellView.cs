/*
 * Declares callback types for a cell's selection flag changing and for a cell view being selected.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo
{	
    public delegate void SelectedChangedDelegate(bool val);
    public delegate void SelectedDelegate(EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellView);
}
