/*
 * One class choice button: the tank type it stands for, plus the Image whose sprite the Sprite
 * property reads and writes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassUpgradeButton : MonoBehaviour
{
    public TankType.Types Type;
    public Image Image;
    public Button Button;

    public Sprite Sprite
    {
        get { return Image.sprite; }
        set { Image.sprite = value; }
    }
}
