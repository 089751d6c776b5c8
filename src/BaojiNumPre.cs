/*
 * Shows a critical-hit number as up to five digit sprites that grow, settle, then rise and fade.
 * drawNum makes every renderer opaque white, zeroes the scale and sets the local Y. It then picks
 * one sprite per digit from the given array, hides unused slots and starts moveNum. moveNum scales
 * to 1.2 over about 0.7 s and back to 1 over about 0.3 s. It then rises 1.5 units while fading to
 * transparent over about 1.5 s, and returns the transform to the spawn pool.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Real表演
/// 关卡暴击数
/// </summary>
public class BaojiNumPre : MonoBehaviour
{
    /// <summary>
    /// Needs at least five entries; index 0 holds the leading digit and is never hidden, and higher
    /// indexes hold the following digits.
    /// </summary>
    public SpriteRenderer[] numObjects; //数字存储对象
    private SpriteRenderer spriteRenderer;//暴击数图片
    /// <summary>
    /// 绘制数字
    /// </summary>
    /// <param name="num"></param>
    /// <param name="startPositionY"></param>
    /// <param name="sprites"></param>
    public void drawNum(int num, float startPositionY, Sprite[] sprites)
    {
        // Cached here for moveNum, which fades it along with the digits.
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        // Zero scale hides the number until moveNum's first frame grows it.
        this.transform.localScale = Vector3.zero;
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, startPositionY, this.transform.localPosition.z);
        //".*"或字符结尾最后一针显示隐藏问题
        SpriteRenderer last = numObjects[0];//最后一针需要恢复原始颜色问题
        // A pooled object comes back at alpha 0 from its last fade, so every renderer is made
        // opaque again.
        Color tem = new Color(1, 1, 1, 1);
        spriteRenderer.color = tem;
         tem = new Color(1, 1, 1, 1);
        numObjects[4].color = tem;
         tem = new Color(1, 1, 1, 1);
        numObjects[3].color = tem;
         tem = new Color(1, 1, 1, 1);
        numObjects[2].color = tem;
         tem = new Color(1, 1, 1, 1);
        numObjects[1].color = tem;
         tem = new Color(1, 1, 1, 1);
        last.color = tem;


        // The sprites array needs ten entries, one per digit 0 to 9. For 347 the three-digit
        // branch picks 347/100=3, 47/10=4 and 47%10=7. Values from 0 to 99999 are handled. A
        // larger value leaves the previous sprites and visibility in place, and a negative one
        // indexes sprites out of range.
        if (num < 10)
        {
            numObjects[1].gameObject.SetActive(false);
            numObjects[2].gameObject.SetActive(false);
            numObjects[3].gameObject.SetActive(false);
            numObjects[4].gameObject.SetActive(false);
            numObjects[0].sprite = sprites[num];
        }
        else if (num < 100)
        {
            numObjects[1].gameObject.SetActive(true);
            numObjects[2].gameObject.SetActive(false);
            numObjects[3].gameObject.SetActive(false);
            numObjects[4].gameObject.SetActive(false);
            numObjects[0].sprite = sprites[num / 10];
            numObjects[1].sprite = sprites[num % 10];
        }
        else if (num < 1000)
        {
            numObjects[1].gameObject.SetActive(true);
            numObjects[2].gameObject.SetActive(true);
            numObjects[3].gameObject.SetActive(false);
            numObjects[4].gameObject.SetActive(false);
            numObjects[0].sprite = sprites[num / 100];
            numObjects[1].sprite = sprites[(num % 100) / 10];
            numObjects[2].sprite = sprites[(num % 100) % 10];
        }
        else if(num < 10000)
        {
            numObjects[1].gameObject.SetActive(true);
            numObjects[2].gameObject.SetActive(true);
            numObjects[3].gameObject.SetActive(true);
            numObjects[4].gameObject.SetActive(false);
            // For 2506 this gives 2506/1000=2, 506/100=5, 6/10=0 and 6%10=6.
            numObjects[0].sprite = sprites[num / 1000];
            numObjects[1].sprite = sprites[(num % 1000)/100];
            numObjects[2].sprite = sprites[((num % 1000) % 100) / 10];
            numObjects[3].sprite = sprites[((num % 1000) % 100) % 10];
        }
        else if (num < 100000) 
        {
            numObjects[1].gameObject.SetActive(true);
            numObjects[2].gameObject.SetActive(true);
            numObjects[3].gameObject.SetActive(true);
            numObjects[4].gameObject.SetActive(true);
            numObjects[0].sprite = sprites[num / 10000];
            numObjects[1].sprite = sprites[(num % 10000) / 1000];
            numObjects[2].sprite = sprites[((num % 10000) % 1000) / 100];
            numObjects[3].sprite = sprites[(((num % 10000) % 1000) % 100) / 10];
            numObjects[4].sprite = sprites[(((num % 10000) % 1000) % 100) % 10];
        }
        StartCoroutine(moveNum());
    }

    IEnumerator moveNum()
    {
        // The step is deltaTime/0.7, so the loop runs about 0.7 s at any frame rate. t usually
        // overshoots 1 on the last frame, hence the exact scale set after the loop.
        for (float t = 0; t < 1; t += Time.deltaTime * (1 / 0.7f))
        {
            transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(1.2f, 1.2f, 1f), Tween.easeInBack(0, 1, t));
            // Waits one frame.
            yield return 0;
        }
        transform.localScale = new Vector3(1.2f, 1.2f, 1f);

        for (float t = 0; t < 1; t += Time.deltaTime * (1 / 0.3f))
        {
            transform.localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1f), new Vector3(1f, 1f, 1f), Tween.easeInBack(0, 1, t));
            yield return 0;
        }
        transform.localScale = new Vector3(1f, 1f, 1f);

        // Speed 1/1.5 makes this stage last about 1.5 s.
        float speed = 1 / 1.5f;
        Vector3 startPosi = transform.localPosition;
        for (float t = 0; t < 1; t += Time.deltaTime * speed)
        {
            // Vector3.Lerp and Color.Lerp clamp their factor to 0 to 1, so the eased value cannot
            // push the number past 1.5 units or the alpha below 0.
            transform.localPosition = Vector3.Lerp(startPosi, startPosi + new Vector3(0, 1.5f), Tween.easeOutBack(0, 1, t));
            SpriteRenderer last = numObjects[0];
            Color tem = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, t));
            spriteRenderer.color = tem;
            tem = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, t));
            numObjects[4].color = tem;
            tem = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, t));
            numObjects[3].color = tem;
            tem = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, t));
            numObjects[2].color = tem;
            tem = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, t));
            numObjects[1].color = tem;
            tem = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, t));
            last.color = tem;
            yield return 0;
        }
        // The loop only runs while t is below 1, so the end position and alpha are set here.
        transform.localPosition = startPosi + new Vector3(0, 1.5f);
        //最后一个数字不受影响问题
        SpriteRenderer last1 = numObjects[0];
        Color tem1 = new Color(1, 1, 1, 0);
        spriteRenderer.color = tem1;
        tem1 = new Color(1, 1, 1, 0);
        numObjects[4].color = tem1;
        tem1 = new Color(1, 1, 1, 0);
        numObjects[3].color = tem1;
        tem1 = new Color(1, 1, 1, 0);
        numObjects[2].color = tem1;
        tem1 = new Color(1, 1, 1, 0);
        numObjects[1].color = tem1;
        tem1 = new Color(1, 1, 1, 0);
        last1.color = tem1;
        // Hands the object back to the shared spawn pool instead of destroying it; the next
        // drawNum resets its alpha, scale and local Y.
        Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn(transform);

    }
}
