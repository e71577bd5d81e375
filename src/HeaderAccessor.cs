/*
 * Gives static access to the panel tagged "HeaderPanel", to its Header, Footer and HeaderUI
 * children, to two footer buttons and to its Header component. Each lookup runs once and its
 * result is kept in a static field. Unity's null check is true for destroyed objects, so an object
 * destroyed with its scene is searched for again on the next access. SetActiveAll switches the
 * three main parts together.
 */
using UnityEngine;

public class HeaderAccessor : GMonoBehaviour
{
    private static GameObject mPanelObject = null;
    public static GameObject panelObject
    {
        get
        {
            // PanelObjectのキャッシュ
            if (mPanelObject == null)
            {
                mPanelObject = GameObject.FindGameObjectWithTag("HeaderPanel");
            }
            return mPanelObject;
        }
    }
    /// <summary>
    /// Looks up the tagged panel again instead of using panelObject, so it finds the Header child
    /// of whichever tagged object is current.
    /// </summary>
    private static GameObject _headerObject;
    public static GameObject headerObject
    {
        get
        {
            if (_headerObject == null)
            {
                GameObject headerSceneObject = GameObject.FindGameObjectWithTag("HeaderPanel");
                _headerObject = headerSceneObject.transform.FindChild("Header").gameObject;
            }
            return _headerObject;
        }
    }

    private static GameObject _footerObject;
    public static GameObject footerObject
    {
        get
        {
            if (_footerObject == null)
            {
                GameObject headerSceneObject = GameObject.FindGameObjectWithTag("HeaderPanel");
                _footerObject = headerSceneObject.transform.FindChild("Footer").gameObject;
            }
            return _footerObject;
        }
    }

    private static GameObject _headerUIObject;
    public static GameObject headerUIObject
    {
        get
        {
            if (_headerUIObject == null)
            {
                GameObject headerSceneObject = GameObject.FindGameObjectWithTag("HeaderPanel");
                _headerUIObject = headerSceneObject.transform.FindChild("Header/HeaderUI").gameObject;
            }
            return _headerUIObject;
        }
    }

    /// <summary>
    /// Goes through footerObject, so this access also fills the footer cache.
    /// </summary>
    private static GameObject _footerObject_HomeButton;
    public static GameObject footerObject_HomeButton
    {
        get
        {
            if (_footerObject_HomeButton == null)
            {
                _footerObject_HomeButton = footerObject.transform.FindChild("HomeButton").gameObject;
            }									   
            return _footerObject_HomeButton;
        }
    }

    private static GameObject _footerObject_ReloadHomeButton;
    public static GameObject footerObject_ReloadHomeButton
    {
        get
        {
            if (_footerObject_ReloadHomeButton == null)
            {
                _footerObject_ReloadHomeButton = footerObject.transform.FindChild("ReloadHomeButton").gameObject;
            }									   
            return _footerObject_ReloadHomeButton;
        }
    }

    private static Header _header;
    public static Header header
    {
        get
        {
            if (_header == null)
            {
                // The Header component is read from the tagged panel object itself, not from its
                // Header child.
                _header = panelObject.GetComponent<Header>();
            }
            return _header;
        }
    }

    /// <summary>
    /// The Header parent is switched before its HeaderUI child, so HeaderUI is visible only when
    /// both are active.
    /// </summary>
    public static void SetActiveAll(bool flag)
    {
        headerObject.SetActive(flag);
        footerObject.SetActive(flag);
        headerUIObject.SetActive(flag);
    }
}
