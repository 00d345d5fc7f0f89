/*
 * Drives one selectable card in a car list: its picture and shadow, a row of level pips, the lock
 * icon, its texts, and the colors of its background, outline and title bar. Four state methods
 * (SetLock, SetActive, SetNoActive, SetUnLock) first kill HOTween tweens on the parts they touch,
 * then set or tween new colors. Each of them leaves oldOutLineColor holding the outline's resting
 * color. The background button's press and release handlers flash the outline red and then tween
 * it back to that stored color, so the state methods must keep it current.
 */
using UnityEngine;

public class CarModule : MonoBehaviour
{


    public tk2dSlicedSprite bg;

    public tk2dSlicedSprite outline;

    public tk2dSlicedSprite title;

    public EasyFontTextMesh titleText;

    public tk2dSprite image;

    public tk2dSprite imageShadow;

    public EasyFontTextMesh infoText;

    public EasyFontTextMesh needMoneyText;

    public EasyFontTextMesh lockMoneyText;

    /// <summary>
    /// Level pips, lit in index order by SetLevel.
    /// </summary>
    public tk2dSprite[] levels;

    /// <summary>
    /// Shown at full scale by SetLock and scaled to zero by SetActive, SetNoActive and SetUnLock.
    /// </summary>
    public tk2dSprite suo;

    public Transform uptran;

    public tk2dButton cancelButton;

    /// <summary>
    /// The color the outline returns to after a press. Start seeds it from the scene value, and
    /// each state method replaces it.
    /// </summary>
    public Color oldOutLineColor;

    void Start()
    {
        image.scale = new Vector3(1, 1, 1);
        imageShadow.scale = new Vector3(1, 1, 1);
        // Zero scale hides the cancel button while leaving its object active.
        cancelButton.transform.localScale = new Vector3(0, 0, 0);
        // Centres the lock icon horizontally and keeps its height and depth.
        suo.transform.localPosition = new Vector3(0, suo.transform.localPosition.y, suo.transform.localPosition.z);
        // Captured from the outline's scene color, so a release that happens before any state
        // method has run still has a color to return to.
        oldOutLineColor = outline.color;

        // Both handlers act on the outline, so the whole background works as the press area.
        bg.GetComponent<tk2dButton>().ButtonDownEvent += DownEvent;
        bg.GetComponent<tk2dButton>().ButtonUpEvent += UpEvent;

        // An opaque black copy of the picture serves as its silhouette shadow.
        imageShadow.color = new Color(0, 0, 0, 1);
    }

    /// <summary>
    /// Puts the same sprite on the image and the shadow so their outlines match. Pictures wider
    /// than size are shrunk to fit it.
    /// </summary>
    public void SetImage(tk2dSpriteCollectionData data, string spriteName, float size = 5)
    {
        image.SetSprite(data, spriteName);
        imageShadow.SetSprite(data, spriteName);
        // This only shrinks. A sprite narrower than size keeps whatever transform scale it already
        // had.
        if (size < image.CurrentSprite.GetUntrimmedBounds().size.x)
        {

            // Example: size 5 with a sprite 10 units wide gives 0.5. Using the same factor for x
            // and y keeps the picture's aspect ratio.
            float sizex = (size / image.CurrentSprite.GetUntrimmedBounds().size.x);


            image.transform.localScale = new Vector3(sizex, sizex, 1);
            imageShadow.transform.localScale = new Vector3(sizex, sizex, 1);
        }
    }

    /// <summary>
    /// Lights pips 0 through level and darkens the rest. Example: level 2 with five pips makes
    /// indices 0, 1 and 2 white and 3 and 4 black. A level of -1 darkens all of them, and any level
    /// at or above the count lights all of them.
    /// </summary>
    public void SetLevel(int level)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (i <= level)
            {
                levels[i].color = new Color(1, 1, 1, 1);
            }
            else
            {
                levels[i].color = new Color(0, 0, 0, 1);
            }
        }
    }

    /// <summary>
    /// Kills any running outline tween first, including the endless pulse from
    /// SetOutLineLightColor, then turns the outline red over 0.1 s.
    /// </summary>
    private void DownEvent(tk2dButton evt)
    {
        Holoville.HOTween.HOTween.Kill(outline);
        Holoville.HOTween.HOTween.To(outline, .1f,
            new Holoville.HOTween.TweenParms()
            .Prop("color", ReturnColor(255, 00, 00, 255))
            );

    }
    /// <summary>
    /// The kill stops the red tween when the press is shorter than 0.1 s, so the two tweens do not
    /// fight over the color before it settles on oldOutLineColor.
    /// </summary>
    private void UpEvent(tk2dButton evt)
    {
        Holoville.HOTween.HOTween.Kill(outline);
        Holoville.HOTween.HOTween.To(outline, .1f,
            new Holoville.HOTween.TweenParms()
            .Prop("color", oldOutLineColor)
            );
    }


    /// <summary>
    /// Applies the locked look at once, with direct assignments instead of tweens. The kills run
    /// first so that a tween still in flight from another state cannot overwrite these values
    /// afterwards.
    /// </summary>
    public void SetLock()
    {
        Holoville.HOTween.HOTween.Kill(bg);
        Holoville.HOTween.HOTween.Kill(outline);
        Holoville.HOTween.HOTween.Kill(title);
        Holoville.HOTween.HOTween.Kill(suo.transform);
        Holoville.HOTween.HOTween.Kill(titleText);
        Holoville.HOTween.HOTween.Kill(titleText);


        // Alpha .686 is about 175/255, the same dim background that SetNoActive uses.
        bg.color = new Color(0, 0, 0, .686f);
        outline.color = ReturnColor(162, 84, 00, 255);
        title.color = ReturnColor(255, 134, 00, 100);
        titleText.Text = "Tap to Unlock";
        titleText.FontColorTop = new Color(1, 1, 1, 1);
        titleText.FontColorBottom = new Color(1, 1, 1, 1);
        suo.color = new Color(1, 1, 1, 1);
        suo.transform.localScale = new Vector3(1, 1, 1);
        uptran.localScale = new Vector3(0, 0, 0);
        // All three texts are cleared, leaving only the "Tap to Unlock" title while the card is
        // locked.
        infoText.Text = string.Empty;
        lockMoneyText.Text = string.Empty;
        needMoneyText.Text = string.Empty;
        // Read back from the outline, so a release returns to this darker orange.
        oldOutLineColor = outline.color;
    }

    /// <summary>
    /// Makes the title bar and outline pulse, but only in STORY mode. oldOutLineColor is left
    /// unchanged, so a press kills the pulse on the outline and the release settles it on the
    /// stored color.
    /// </summary>
    public void SetOutLineLightColor()
    {
        if (Main.GetSingle().mode == Main.STORY)
        {
            Holoville.HOTween.HOTween.Kill(outline);
            Holoville.HOTween.HOTween.Kill(title);
            // Starting at alpha 100/255 (about 0.39) and tweening to 255 gives a visible pulse.
            // Loops(-1, YoyoInverse) repeats this without end, running forward and then back.
            outline.color = ReturnColor(255, 135, 06, 100);
            title.color = ReturnColor(255, 135, 06, 100);
            Holoville.HOTween.HOTween.To(title, .5f,
        new Holoville.HOTween.TweenParms()
        .Prop("color", ReturnColor(255, 135, 06, 255))
        .Loops(-1, Holoville.HOTween.LoopType.YoyoInverse)
        );

            Holoville.HOTween.HOTween.To(outline, .5f,
        new Holoville.HOTween.TweenParms()
        .Prop("color", ReturnColor(255, 135, 06, 255))
        .Loops(-1, Holoville.HOTween.LoopType.YoyoInverse)
        );
        }
    }

    /// <summary>
    /// Bright look: background alpha 85/255, full orange outline, title at alpha 204/255 (0.8),
    /// black title text and a zero-scale lock icon. hasAnimate selects 0.5 s fades; otherwise the
    /// same tweens run with zero duration.
    /// </summary>
    public void SetActive(bool hasAnimate = false)
    {
        Holoville.HOTween.HOTween.Kill(bg);
        Holoville.HOTween.HOTween.Kill(outline);
        Holoville.HOTween.HOTween.Kill(title);
        Holoville.HOTween.HOTween.Kill(suo.transform);
        Holoville.HOTween.HOTween.Kill(titleText);
        Holoville.HOTween.HOTween.Kill(titleText);
        if (hasAnimate == true)
        {
            Holoville.HOTween.HOTween.To(bg, .5f,
    new Holoville.HOTween.TweenParms()
    .Prop("color", ReturnColor(0, 0, 0, 85))
    );

            Holoville.HOTween.HOTween.To(outline, .5f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 06, 255))
);
            Holoville.HOTween.HOTween.To(title, .5f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 00, 204))
);
            // The lock icon's tween has zero duration in both branches.
            Holoville.HOTween.HOTween.To(suo.transform, .0f,
new Holoville.HOTween.TweenParms()
.Prop("localScale", new Vector3(0, 0, 0))
.Ease(Holoville.HOTween.EaseType.EaseInBack)
);
            Holoville.HOTween.HOTween.To(titleText, .5f,
new Holoville.HOTween.TweenParms()
.Prop("FontColorTop", ReturnColor(000, 000, 000, 255))
);
            Holoville.HOTween.HOTween.To(titleText, .5f,
new Holoville.HOTween.TweenParms()
.Prop("FontColorBottom", ReturnColor(000, 000, 000, 255))
);
        }
        else
        {
            Holoville.HOTween.HOTween.To(bg, .0f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(000, 000, 000, 85))
);

            Holoville.HOTween.HOTween.To(outline, .0f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 06, 255))
);
            Holoville.HOTween.HOTween.To(title, .0f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 00, 204))
);
            Holoville.HOTween.HOTween.To(suo.transform, .0f,
new Holoville.HOTween.TweenParms()
.Prop("localScale", new Vector3(0, 0, 0))
.Ease(Holoville.HOTween.EaseType.EaseInBack)
);
            Holoville.HOTween.HOTween.To(titleText, .0f,
new Holoville.HOTween.TweenParms()
.Prop("FontColorTop", ReturnColor(000, 000, 000, 255))
);
            Holoville.HOTween.HOTween.To(titleText, .0f,
new Holoville.HOTween.TweenParms()
.Prop("FontColorBottom", ReturnColor(000, 000, 000, 255))
);
        }
        // The outline's target color, which the tweens above reach later.
        oldOutLineColor = ReturnColor(255, 135, 06, 255);
    }

    /// <summary>
    /// Dim look: background alpha 175/255, darker orange outline, title at alpha 100/255 and white
    /// title text. A single duration serves both cases instead of two branches.
    /// </summary>
    public void SetNoActive(bool hasAnimate = false)
    {
        float time = hasAnimate ? .5f : .0f;
        Holoville.HOTween.HOTween.Kill(bg);
        Holoville.HOTween.HOTween.Kill(outline);
        Holoville.HOTween.HOTween.Kill(title);
        Holoville.HOTween.HOTween.Kill(suo.transform);
        Holoville.HOTween.HOTween.Kill(titleText);
        Holoville.HOTween.HOTween.Kill(titleText);
        Holoville.HOTween.HOTween.To(suo.transform, .0f,
new Holoville.HOTween.TweenParms()
.Prop("localScale", new Vector3(0, 0, 0))
.Ease(Holoville.HOTween.EaseType.EaseInBack)
);
        Holoville.HOTween.HOTween.To(bg, time,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(00, 00, 00, 175))
);

        Holoville.HOTween.HOTween.To(outline, time,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(162, 84, 00, 255))
);
        Holoville.HOTween.HOTween.To(title, time,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 00, 100))
);
        Holoville.HOTween.HOTween.To(titleText, time,
new Holoville.HOTween.TweenParms()
.Prop("FontColorTop", ReturnColor(255, 255, 255, 255))
);
        Holoville.HOTween.HOTween.To(titleText, time,
new Holoville.HOTween.TweenParms()
.Prop("FontColorBottom", ReturnColor(255, 255, 255, 255))
);
        oldOutLineColor = ReturnColor(162, 84, 00, 255);
    }

    /// <summary>
    /// Sets the same colors as SetActive, except that without animation the title text goes white
    /// instead of black.
    /// </summary>
    public void SetUnLock(bool hasAnimate = false)
    {
        Holoville.HOTween.HOTween.Kill(bg);
        Holoville.HOTween.HOTween.Kill(outline);
        Holoville.HOTween.HOTween.Kill(title);
        Holoville.HOTween.HOTween.Kill(suo.transform);
        Holoville.HOTween.HOTween.Kill(titleText);
        Holoville.HOTween.HOTween.Kill(titleText);
        if (hasAnimate == true)
        {
            Holoville.HOTween.HOTween.To(bg, .5f,
    new Holoville.HOTween.TweenParms()
    .Prop("color", ReturnColor(0, 0, 0, 85))
    );

            Holoville.HOTween.HOTween.To(outline, .5f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 06, 255))
);
            Holoville.HOTween.HOTween.To(title, .5f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 00, 204))
);
            Holoville.HOTween.HOTween.To(suo.transform, .0f,
new Holoville.HOTween.TweenParms()
.Prop("localScale", new Vector3(0, 0, 0))
.Ease(Holoville.HOTween.EaseType.EaseInBack)
);
            Holoville.HOTween.HOTween.To(titleText, .5f,
new Holoville.HOTween.TweenParms()
.Prop("FontColorTop", ReturnColor(000, 000, 000, 255))
);
            Holoville.HOTween.HOTween.To(titleText, .5f,
new Holoville.HOTween.TweenParms()
.Prop("FontColorBottom", ReturnColor(000, 000, 000, 255))
);
        }
        else
        {
            Holoville.HOTween.HOTween.To(bg, .0f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(000, 000, 000, 85))
);

            Holoville.HOTween.HOTween.To(outline, .0f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 06, 255))
);
            Holoville.HOTween.HOTween.To(title, .0f,
new Holoville.HOTween.TweenParms()
.Prop("color", ReturnColor(255, 135, 00, 204))
);
            Holoville.HOTween.HOTween.To(suo.transform, .0f,
new Holoville.HOTween.TweenParms()
.Prop("localScale", new Vector3(0, 0, 0))
.Ease(Holoville.HOTween.EaseType.EaseInBack)
);
            Holoville.HOTween.HOTween.To(titleText, .0f,
new Holoville.HOTween.TweenParms()
.Prop("FontColorTop", ReturnColor(255, 255, 255, 255))
);
            Holoville.HOTween.HOTween.To(titleText, .0f,
new Holoville.HOTween.TweenParms()
.Prop("FontColorBottom", ReturnColor(255, 255, 255, 255))
);
        }

        oldOutLineColor = ReturnColor(255, 135, 06, 255);
    }

    /// <summary>
    /// Converts 0–255 channel values to the 0–1 floats that Unity's Color uses. Example: (255, 135,
    /// 6, 255) gives about (1, 0.529, 0.024, 1). Values outside 0–255 are not clamped here.
    /// </summary>
    public Color ReturnColor(int r, int g, int b, int a)
    {
        float R = r / 255f;
        float G = g / 255f;
        float B = b / 255f;
        float A = a / 255f;
        return new Color(R, G, B, A);
    }

}
