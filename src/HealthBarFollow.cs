/*
 * Each frame, moves a health slider to the on-screen point of its Health target. The slider shows
 * only while the target is damaged and the bar lies inside the screen. The bar destroys itself
 * once the target is gone or reaches zero health.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class HealthBarFollow : MonoBehaviour
{
    private const float threshold = 1;

    public Health Health;
    public Camera Camera;
    public Slider Slider;

    private RectTransform rect;

    /// <summary>
    /// Screen size is read once, when the class is first used.
    /// </summary>
    private static Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);


    private void Start()
    {
        rect = Slider.GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (Health == null || Health.HealthPoints == 0)
        {
            Object.Destroy(gameObject);
            return;
        }

        var p = Camera.WorldToScreenPoint(Health.transform.position);
        transform.position = p;

        if (screenRect.Contains(rect.position) && Health.HealthPoints < Health.MaxHealth)
        {
            Slider.gameObject.SetActive(true);
            // Values change only when they differ by more than threshold, so shifts of 1 or less
            // are not redrawn.
            if (Mathf.Abs(Slider.maxValue - Health.MaxHealth) > threshold)
            {
                Slider.maxValue = Health.MaxHealth;
            }
            if (Mathf.Abs(Slider.value - Health.HealthPoints) > threshold)
            {
                Slider.value = Health.HealthPoints;
            }

            // Width grows with max health but never drops below 60: MaxHealth 100 gives 60, and
            // 300 gives 90.
            rect.sizeDelta = new Vector2(Mathf.Max(60,Health.MaxHealth*0.3f), rect.sizeDelta.y);
        }
        else
        {
            Slider.gameObject.SetActive(false);
        }
    }
}
