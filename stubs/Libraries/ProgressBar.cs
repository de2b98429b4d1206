// Small working replacement for the ProgressBar UI component: currentPercent (0-100) is shown as the
// fill of its bar image.
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public float currentPercent;
    public Image loadingBar;

    private void Update()
    {
        loadingBar.fillAmount = currentPercent / 100f;
    }
}
