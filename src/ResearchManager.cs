/*
 * Runs research meters that fill slowly over time and faster when the player spends tokens. Each
 * meter value is copied into its image fill, and the token count is shown as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchManager : MonoBehaviour
{
    public int currentTokens = 25;
    public Text tokenAmountText;

    [Header("Meters")]
    public Image[] images;

    public float[] imageMeterAmounts = new float[3];
    public float[] currentProgressAmounts = new float[3];

    void Start()
    {
        // Starting tokens are set to 10 here, replacing the field's serialized value.
        currentTokens = 10;
        UpdateTokenText();
        UpdateFillAmounts();
    }

    public void AwardAToken()
    {
        currentTokens += 1;

        UpdateTokenText();
    }

    public void GiveToken(int curMeterToFill)
    {
        if (currentTokens >= 1 && images[curMeterToFill].fillAmount < 1)
        {
            // Each token adds a tenth. The guard checks the shown fill, so spending stops only
            // once an image reads full.
            imageMeterAmounts[curMeterToFill] += 0.1f;

            UpdateFillAmounts();

            currentTokens -= 1;

            UpdateTokenText();
        }
    }

    void Update()
    {
        for (int i = 0; i < imageMeterAmounts.Length; i++)
        {
            // At 0.003 per second, a meter gains 0.1 about every 33 seconds.
            imageMeterAmounts[i] += (Time.deltaTime*0.003f);

            UpdateFillAmounts();
        }
    }

    void UpdateTokenText()
    {
        tokenAmountText.text = currentTokens.ToString();
    }

    void UpdateFillAmounts()
    {
        for (int i = 0; i < imageMeterAmounts.Length; i++)
        {
            images[i].fillAmount = imageMeterAmounts[i];
        }
    }
}
