/*
 * Drives one arc of a ring made of a fillable Image and its boundary images: SetValue sets the
 * sprite, the fill amount and the rotation of the second boundary image, while the other methods
 * restyle every image together and keep the last colour in _color so ResetColor can apply it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcImage : MonoBehaviour
{
    public bool islight;
    public Image image_arc;
    public Image[] image_boundary;
    Color _color = Color.white;
    public RectTransform rectTransform
    {
        get
        {
            return transform as RectTransform;
        }
    }

    /// <summary>
    /// image_boundary must hold at least two entries, because the last step rotates
    /// image_boundary[1].
    /// </summary>
    public void SetValue(Sprite arc, float amount, Sprite boundary, Vector3 angle, bool canhit)
    { 
        if (arc != null)
        {
            image_arc.sprite = arc;
            image_arc.SetNativeSize();
            image_arc.raycastTarget = false;
            image_arc.type = Image.Type.Filled;
            image_arc.fillOrigin = (int)Image.Origin360.Left;
            // A non-hittable arc never shows less than 0.5% fill, so a near-zero value still
            // leaves a sliver visible.
            if (!canhit&&amount<0.005f)
            {
                amount = 0.005f;
            }
            image_arc.fillAmount = amount;
        }
        //不可击飞  或  填充值为100% 时 删除边界  显示
        if (amount==1||!canhit)
        {
            for (int i = 0; i < image_boundary.Length; i++)
            {
                image_boundary[i].gameObject.SetActive(false);
            }
        }
        if (boundary != null)
        {
            for (int i = 0; i < image_boundary.Length; i++)
            {
                image_boundary[i].sprite = boundary;
                image_boundary[i].SetNativeSize();
            }
        }
        // The boundary angle is clamped to one half-turn: light arcs cap z at 180, and others push
        // any angle whose remainder mod 360 exceeds 180 to -180; for example z = 200 gives 200 -
        // 360 = -160, which is above -180, so it becomes -180, while z = 90 gives -270 and stays.
        // A near-empty fill also snaps to the limit.
        if (islight)
        {
            if (angle.z > 180 || amount < 0.001f)
            {
                angle.z = 180;
            }
        }
        else
        {
            if (angle.z % 360 - 360 > -180 || amount < 0.001f)
            {
                angle.z = -180;
            }
        }
        image_boundary[1].transform.localEulerAngles = angle;
    }

    public void SetSprite(Sprite arc, Sprite boundary)
    {
        if (arc!=null)
        {
            image_arc.sprite = arc;
        }
        if (boundary != null)
        {
            for (int i = 0; i < image_boundary.Length; i++)
            {
                image_boundary[i].sprite = boundary;
            }
        }
    }
    public void UpdateSizeDelta(Vector2 size)
    {
        image_arc.rectTransform.sizeDelta = size;
    }
    public Color color
    {
        get
        {
            return _color;
        }
    }
    public void ResetColor()
    {
        SetColor(color);
    }
    public void SetColor(Color c)
    {
        _color = c;
        image_arc.color = color;
        for (int i = 0; i < image_boundary.Length; i++)
        {
            image_boundary[i].color = color;
        }
    }

    public void SetMaterial(Material SpriteOutline)
    {
        image_arc.material = SpriteOutline;
        for (int i = 0; i < image_boundary.Length; i++)
        {
            image_boundary[i].material = SpriteOutline;
        }
    
    }

    public void SetEnable(bool state)
    {
        image_arc.enabled = state;
        for (int i = 0; i < image_boundary.Length; i++)
        {
            image_boundary[i].enabled = state;
        }
    }
}
