// Stand-ins for small asset-store packages the scripts name: Michsky's ProgressBar (and its
// namespaces), DG.Tweening's namespace, VApp.Share's namespace, the CharacterCustomization avatar
// asset (keeps and reports each value set; no model is built), the VariableJoystick and
// UltimateTouchpad on-screen controls (driven by the same input axes as the start's `axis` command).
using System.Collections.Generic;
using UnityEngine;

namespace Michsky.UI.ModernUIPack
{
    public class ProgressBar : MonoBehaviour
    {
        public float currentPercent;
        /// <summary>
        /// Only stores the value; the package's ChangeValue also updates the bar's fill.
        /// </summary>
        public void ChangeValue(float newValue) => currentPercent = newValue;
    }
}

namespace Michsky.MUIP { internal static class NamespaceOnly { } }
namespace DG.Tweening { internal static class NamespaceOnly { } }
namespace VApp.Share { internal static class NamespaceOnly { } }

public class CharacterCustomization : MonoBehaviour
{
    public enum ClothesPartType { Hat, TShirt, Pants, Shoes, Accessory }
    public enum BodyShapeType { Fat, Muscles, Thin, Slimness, Breast }

    public int headActiveIndex, hairActiveIndex, materialActiveIndex;
    public float height, fat, muscle, thin, Slimness, Breast;
    public Dictionary<ClothesPartType, int> clothesActiveIndexes = new Dictionary<ClothesPartType, int>
    {
        [ClothesPartType.Hat] = 0, [ClothesPartType.TShirt] = 0, [ClothesPartType.Pants] = 0, [ClothesPartType.Shoes] = 0, [ClothesPartType.Accessory] = 0,
    };

    public void SetHeadByIndex(int index) => headActiveIndex = index;
    public void SetHairByIndex(int index) => hairActiveIndex = index;
    public void SetElementByIndex(ClothesPartType type, int index) => clothesActiveIndexes[type] = index;
    public void SetHeight(float h) => height = h;
    public void SetMaterialByIndex(int index) => materialActiveIndex = index;
    public void SetBodyShape(BodyShapeType type, float weight)
    {
        switch (type)
        {
            case BodyShapeType.Fat: fat = weight; break;
            case BodyShapeType.Muscles: muscle = weight; break;
            case BodyShapeType.Thin: thin = weight; break;
            case BodyShapeType.Slimness: Slimness = weight; break;
            case BodyShapeType.Breast: Breast = weight; break;
        }
    }
}

public class VariableJoystick : MonoBehaviour
{
    public float Horizontal => Input.GetAxis("Horizontal");
    public float Vertical => Input.GetAxis("Vertical");
    public bool isMoving => Horizontal != 0 || Vertical != 0;
}

public class UltimateTouchpad : MonoBehaviour
{
    /// <summary>
    /// The name is ignored, so every touchpad reads the same mouse axes; the package returns the
    /// axis of the touchpad with that name.
    /// </summary>
    public static float GetHorizontalAxis(string name) => Input.GetAxis("Mouse X");
    public static float GetVerticalAxis(string name) => Input.GetAxis("Mouse Y");
    public int positioningUpdates;
    public void UpdatePositioning() => positioningUpdates++;
}
