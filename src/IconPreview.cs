/*
 * Builds one UI child per sprite in icons when the object wakes. Each child is named "icon" plus
 * its index and shows that sprite through an Image component.
 */
using UnityEngine;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;
    

    GameObject icon;

    private void Awake()
    {
        for(int i = 0; i < icons.Length; i++)
        {
            icon = new GameObject("icon" + i);
            icon.transform.SetParent(this.gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<UnityEngine.UI.Image>();
            icon.GetComponent<UnityEngine.UI.Image>().sprite = icons[i];
        }
    }

    private void Update()
    {

    }

}
