/*
 * Uses DOTween to move the main camera so it frames or hides the level grid. Showing moves it to x
 * 0 and sets the orthographic size from the grid height; hiding slides it 40 units along one axis.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class CameraAnimator : MonoBehaviour
{
  public Camera mainCamera;

  /// <summary>
  /// Jumps the camera 40 units up at once, keeping its z, so ShowGrid later tweens it in from
  /// there.
  /// </summary>
  public void EnsureLevelWillBeHidden() {
    Vector3 position = this.mainCamera.transform.position;
    this.mainCamera.transform.position = new Vector3(0, 40, position.z);
  }

  public void ShowGrid (Grid grid)
  {
    this.mainCamera.transform.DOMove (new Vector3 (0, this.yPositionForLevelHeight(grid.height), this.mainCamera.transform.position.z), 0.4f, false);
    mainCamera.DOOrthoSize (this.cameraSizeForLevelHeight(grid.height), 0.3f);
  }

  public Tween HideGridToTop ()
  {
    return this.mainCamera.transform.DOMove (new Vector3 (0, -40, this.mainCamera.transform.position.z), 0.4f, false).SetEase(Ease.InQuad);
  }

  public Tween HideGridToRight ()
  {
    return this.mainCamera.transform.DOMove (new Vector3 (40, 0, this.mainCamera.transform.position.z), 0.4f, false).SetEase(Ease.InQuad);
  }

  /// <summary>
  /// A grid 7 or more rows tall lowers the camera by half a unit and raises the size from 10 to 12.
  /// For example, height 6 gives y 0 and size 10, while height 7 gives y -0.5 and size 12.
  /// </summary>
  float yPositionForLevelHeight(int height) {
    if(height < 7) {
      return 0;
    }
    return -0.5f;
  }

  float cameraSizeForLevelHeight(int height) {
    if(height < 7) {
      return 10;
    }
    return 12;
  }
}
