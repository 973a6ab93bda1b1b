using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The script patches the touchpad after switching resolution or orientation
/// </summary>
public class UltimateTouchpadScreenSizeUpdater : UIBehaviour
{
    /// <summary>
    /// Runs whenever this RectTransform changes size, which follows a resolution or orientation
    /// switch.
    /// </summary>
    protected override void OnRectTransformDimensionsChange()
    {
        // StartCoroutine cannot run on an inactive object, so skip while disabled.
        if (this.gameObject == null || !this.gameObject.activeInHierarchy)
            return;

        // Started by name, so renaming YieldPositioning breaks this without a compile error.
        StartCoroutine("YieldPositioning");
    }

    private System.Collections.IEnumerator YieldPositioning()
    {
        // Wait for screen size change completion
        yield return new WaitForEndOfFrame();

        // Get array of all touchpads
        UltimateTouchpad[] touchpadsArray = FindObjectsOfType(typeof(UltimateTouchpad)) as UltimateTouchpad[];

        // Update each touchpad
        foreach (UltimateTouchpad touchpad in touchpadsArray)
            touchpad.UpdatePositioning();
    }
}
