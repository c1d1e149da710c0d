/*
 * Cancel marker that lights up while any stones are selected outside the tutorial. When it is
 * clicked in that state, it tells the game manager to deselect the stones and plays a cancel
 * sound.
 */
using UnityEngine;

public class cross : MonoBehaviour {
    public gamemanager GM;
	public audiomanager AM;
    bool selected;
    SpriteRenderer ren;
    Color orgColor = new Color(0.188f, 0.298f, 0.482f);
    Color selColor = new Color(0f, 0.68f, 0.93f);

    void Start()
    {
        ren = GetComponent<SpriteRenderer>();
        this.gameObject.GetComponent<menuitem>().FadeIn(1);
    }

    void OnMouseUp()
    {
        if (selected){
			GM.DeselectStones();
			AM.PlaySound ("cancel");
		}
    }

    void Update()
    {
		if (GM.SelectedStones > 0 && !GM.Tutorial){
			Select ();
        }else{
            Deselect();
        }

        // Checked after the selection test, so an ended game always shows the plain color even
        // with stones still selected.
        if (GM.Gameplay == false)
        {
            Deselect();
        }
    }

    public void Select()
    {
        // The color is written only when the state changes, not every frame.
        if (!selected)
        {
            selected = true;
            ren.color = selColor;
        }
    }

    public void Deselect()
    {
        if (selected)
        {
            selected = false;
            ren.color = orgColor;
        }
    }

}
