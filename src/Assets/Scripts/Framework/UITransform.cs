using System.Runtime.CompilerServices;
using UnityEngine;

// One object of a window as its View sees it, with its widgets.
public class UITransform
{
    private Transform m_trans;

    // the objects that SetTab has shown: the tabs among their siblings
    private static ConditionalWeakTable<GameObject, object> s_tab_table = new ConditionalWeakTable<GameObject, object>();
    private static readonly object s_tab_mark = new object();

    public UITransform(Transform trans)
    {
        m_trans = trans;
    }

    // the descendant of this name (depth first); in a placeholder, made when missing; null when
    // it is not there
    public UITransform Child(string name)
    {
        Transform found = FindDeep(m_trans, name);
        if (found == null)
            found = m_trans.Find(name);
        if (found == null)
            return null;
        return new UITransform(found);
    }

    internal static Transform FindDeep(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
                return child;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform found = FindDeep(parent.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    public UITransform this[string name]
    {
        get { return Child(name); }
    }

    public Transform transform
    {
        get { return m_trans; }
    }

    public GameObject gameObject
    {
        get { return m_trans.gameObject; }
    }

    // shown: active itself and under all its parents; set: its own active flag
    public bool active
    {
        get { return m_trans.gameObject.activeInHierarchy; }
        set { m_trans.gameObject.SetActive(value); }
    }

    // its own active flag, whatever its parents are
    public bool selfActive
    {
        get { return m_trans.gameObject.activeSelf; }
    }

    public Transform parent
    {
        get { return m_trans.parent; }
        set { m_trans.parent = value; }
    }

    // the layer it is drawn on; set: for it and all its descendants
    public int layer
    {
        get { return m_trans.gameObject.layer; }
        set { SetLayer(m_trans, value); }
    }

    private static void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
            SetLayer(trans.GetChild(i), layer);
    }

    // the label's text; on an input, the input's value
    public string text
    {
        get
        {
            UIInput input = Find<UIInput>();
            if (input != null)
                return input.value;
            return m_trans.GetComponent<UILabel>().text;
        }
        set
        {
            UIInput input = Find<UIInput>();
            if (input != null)
                input.value = value;
            else
                m_trans.GetComponent<UILabel>().text = value;
        }
    }

    // the sprite's name; on a texture, the texture's name
    public string icon
    {
        get
        {
            UITexture texture = Find<UITexture>();
            if (texture != null)
                return texture.mainTexture == null ? string.Empty : texture.mainTexture.name;
            return m_trans.GetComponent<UISprite>().spriteName;
        }
        set { IconCtrl.LoadIcon(m_trans, value); }
    }

    // the sprite's name
    public string sprite
    {
        get { return m_trans.GetComponent<UISprite>().spriteName; }
        set { m_trans.GetComponent<UISprite>().spriteName = value; }
    }

    // shows the reward's icon
    public Reward reward
    {
        set { IconCtrl.LoadIcon(m_trans, value.m_icon_name); }
    }

    // the widget's colour
    public Color color
    {
        get { return Widget<UILabel>().color; }
        set { Widget<UILabel>().color = value; }
    }

    // gives the label the style's colour, size and weight
    public LabelStyle labelStyle
    {
        set { value.Apply(m_trans.GetComponent<UILabel>()); }
    }

    // the texture widget's size
    public Vector2 tex_size
    {
        get
        {
            UIWidget widget = Widget<UITexture>();
            return new Vector2(widget.width, widget.height);
        }
        set
        {
            UIWidget widget = Widget<UITexture>();
            widget.width = Mathf.RoundToInt(value.x);
            widget.height = Mathf.RoundToInt(value.y);
        }
    }

    // makes the texture widget no bigger than this on its longer side, keeping its shape
    public float limit_tex_size
    {
        set
        {
            UIWidget widget = Widget<UITexture>();
            int longer = Mathf.Max(widget.width, widget.height);
            if (longer <= value || longer <= 0)
                return;
            float scale = value / longer;
            widget.width = Mathf.RoundToInt(widget.width * scale);
            widget.height = Mathf.RoundToInt(widget.height * scale);
        }
    }

    public UIInput input
    {
        get { return m_trans.GetComponent<UIInput>(); }
    }

    // run when the input's value changes (the one callback of its change list)
    public EventDelegate.Callback inputChange
    {
        set { EventDelegate.Set(m_trans.GetComponent<UIInput>().onChange, value); }
    }

    // run when the input's value changes, as the player types (the one callback of its change list)
    public EventDelegate.Callback inputCallBack
    {
        set { EventDelegate.Set(m_trans.GetComponent<UIInput>().onChange, value); }
    }

    // the native text field laid over the input on a device
    public NativeEditBox nativeEdit
    {
        get { return m_trans.GetComponent<NativeEditBox>(); }
    }

    // the slider's (or progress bar's) value, from 0 to 1
    public float sliderValue
    {
        get { return m_trans.GetComponent<UISlider>().value; }
        set { m_trans.GetComponent<UISlider>().value = value; }
    }

    // run when the slider's value changes (the one callback of its change list)
    public EventDelegate.Callback sliderCallBack
    {
        set { EventDelegate.Set(m_trans.GetComponent<UISlider>().onChange, value); }
    }

    public BoxCollider boxcollider
    {
        get { return m_trans.GetComponent<BoxCollider>(); }
    }

    // whether it takes clicks: its collider is enabled
    public bool clickable
    {
        get
        {
            BoxCollider box = m_trans.GetComponent<BoxCollider>();
            return box != null && box.enabled;
        }
        set
        {
            BoxCollider box = m_trans.GetComponent<BoxCollider>();
            if (box != null)
                box.enabled = value;
        }
    }

    // one of several states (tabs) under the same parent: shows this object, or its child of
    // that name, and hides the other tabs beside it (objects SetTab has shown before); the
    // other objects beside it are left as they are
    public void SetTab(string name = null)
    {
        Transform tab = m_trans;
        if (name != null)
        {
            UITransform child = Child(name);
            if (child == null)
                return;
            tab = child.transform;
        }
        s_tab_table.AddOrUpdate(tab.gameObject, s_tab_mark);
        Transform tab_parent = tab.parent;
        if (tab_parent != null)
        {
            foreach (Transform other in tab_parent)
            {
                object mark;
                if (other != tab && s_tab_table.TryGetValue(other.gameObject, out mark))
                    other.gameObject.SetActive(false);
            }
        }
        tab.gameObject.SetActive(true);
    }

    // the chosen button of the buttons beside it: it shows chosen (disabled), they show enabled
    public void SetButton()
    {
        Transform btn_parent = m_trans.parent;
        if (btn_parent != null)
        {
            foreach (Transform other in btn_parent)
            {
                if (other == m_trans)
                    continue;
                foreach (UIButton button in other.GetComponents<UIButton>())
                    button.isEnabled = true;
            }
        }
        UIButton own = m_trans.GetComponent<UIButton>();
        if (own != null)
            own.isEnabled = false;
    }

    // a component it has, without adding one to a placeholder
    private T Find<T>() where T : Component
    {
        T[] found = m_trans.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }

    // the widget it has; a placeholder without one gets a T
    private UIWidget Widget<T>() where T : UIWidget
    {
        UIWidget widget = Find<UIWidget>();
        if (widget != null)
            return widget;
        return m_trans.GetComponent<T>();
    }
}
