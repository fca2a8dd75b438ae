/*
 * Fades a UI Image from its inspector-set color to transparent, then disables it; StartFade
 * restarts the fade from the saved starting color, which mColor keeps because Update lowers
 * m_Color2's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut2 : MonoBehaviour
{
    public Image m_Image;
    public bool fade;
    public Color m_Color2;
    private Color mColor;

    void Start()
    {
        m_Image = GetComponent<Image>();
        mColor = m_Color2;
        StartFade();
    }

    public void StartFade()
    {
        m_Color2 = mColor;
        m_Image.enabled = true;
        fade = true;
    }

    void Update()
    {
        if (fade)
        {
            // At 1.5 alpha per second, a fully opaque color fades out in about 0.67 seconds.
            m_Color2.a -= Time.deltaTime * 1.5f;
            m_Image.color = m_Color2;
            if (m_Color2.a <= 0)
            {
                m_Image.enabled = false;
                fade = false;
            }
        }
    }
}
