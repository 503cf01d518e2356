/*
 * Shows one Tech as a draggable hex cell in a UI. Init, UpdateTech and UpdateSelected store state
 * and then call Refresh, which picks the background sprite from the hex type and resolves the
 * icon, number badge and overlay graphics. A drag moves the cell with the pointer. On release,
 * onEndDrag gets the drop position and the cell snaps back to origPosition. Pointer down raises
 * onSelect, and IsRaycastLocationValid limits hits to the attached Collider2D.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TechHex : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, ICanvasRaycastFilter {
    public Tech tech { get; private set; }
    public int id { get; private set; }
    /// <summary>
    /// The Vector2 argument is the cell's world position at release, read before the cell returns
    /// to origPosition.
    /// </summary>
    public event Action<TechHex, Vector2> onEndDrag;
    public event Action<TechHex> onSelect;

    [Header("Types")]
    // background
    public Sprite generalSprite;
    public Sprite neuraxSprite;
    public Sprite necroaSprite;
    public Sprite yellowSprite;
    public Sprite greenSprite;
    public Sprite vampireSprite;
    public Sprite vampireWhiteSprite;

    // views
    public Image bottomImg;
    public Image backgroundImg;
    public Image selectedImg;
    public Image iconImg;
    public RawImage iconCustomImg;
    public Image numberImg;
    public Image overlayImg;
    public RawImage overlayCustomImg;
    public TextMeshProUGUI idLbl;
    public Mask iconMsk;
    public RawImage iconMskImg;
    public Mask overlayMsk;
    public RawImage overlayMskImg;

    // data
    private bool isSelected;
    private bool isDragging;
    public Vector3 origPosition { get; private set; }
    /// <summary>
    /// Keeps the grab point under the pointer: a cell at (100,50) grabbed at (110,40) gets offset
    /// (-10,10), so the pointer at (200,200) places it at (190,210).
    /// </summary>
    private Vector2 dragOffset;
    private Collider2D myCollider;

    private RectTransform rectTransform;

    #region init
    void Awake() {
        myCollider = GetComponent<Collider2D>();
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Refresh runs before activation, so the first shown frame already has the right visuals.
    /// </summary>
    public void Init(Tech tech, bool isSelected, int id) {
        this.tech = tech;
        this.isSelected = isSelected;
        this.id = id;

        Refresh();

        gameObject.SetActive(true);
    }

    public void UpdateTech(Tech tech) {
        this.tech = tech;

        Refresh();
    }

    public void UpdateSelected(bool isSelected) {
        this.isSelected = isSelected;

        Refresh();
    }

    /// <summary>
    /// With a null tech every content image is hidden, but the bottom tint and id label still
    /// update; the selected highlight needs both a tech and isSelected.
    /// </summary>
    public void Refresh() {
        if (tech == null) {
            backgroundImg.gameObject.SetActive(false);
            iconImg.gameObject.SetActive(false);
            iconCustomImg.gameObject.SetActive(false);
            numberImg.gameObject.SetActive(false);
            overlayImg.gameObject.SetActive(false);
            overlayCustomImg.gameObject.SetActive(false);
        } else {
            backgroundImg.gameObject.SetActive(true);
            UpdateBackground();

            // UpdateIcon hides both icon views straight after this and re-shows only the one whose
            // graphic resolves.
            iconImg.gameObject.SetActive(true);
            UpdateIcon();
            UpdateNumber();
            UpdateOverlay();
        }

        bottomImg.color = isSelected ? Color.white : Color.gray;
        selectedImg.gameObject.SetActive(tech != null && isSelected);

        idLbl.text = id.ToString();               
    }

    private void UpdateBackground() {
        // Any unrecognised hexType value falls back to generalSprite, like GENERAL.
        switch (tech.hexType.value) {
            case "GENERAL":
                backgroundImg.sprite = generalSprite;
                break;
            case "NEURAX":
                backgroundImg.sprite = neuraxSprite;
                break;
            case "NECROA":
                backgroundImg.sprite = necroaSprite;
                break;
            case "YELLOW":
                backgroundImg.sprite = yellowSprite;
                break;
            case "GREEN":
                backgroundImg.sprite = greenSprite;
                break;
            case "VAMP":
                backgroundImg.sprite = vampireSprite;
                break;
            case "VAMP_WHITE":
                backgroundImg.sprite = vampireWhiteSprite;
                break;
            default:
                backgroundImg.sprite = generalSprite;
                break;
        }
    }

    private void UpdateIcon() {
        iconCustomImg.gameObject.SetActive(false);
        iconImg.gameObject.SetActive(false);
        if (tech.baseGraphic.IsCustom()) {
            Texture2D texture = tech.baseGraphic.GetTexture();

            iconCustomImg.gameObject.SetActive(texture != null);
            if (texture != null) {
                iconCustomImg.texture = texture;
            }

            // This sits inside the IsCustom branch, so it always enables both masks; the sprite
            // branch leaves mask state as it was.
            iconMsk.enabled = iconMskImg.enabled = tech.baseGraphic.IsCustom();
        } else {
            Sprite sprite = UIScenarioEditor_CacheManager.instance.GetIcon(tech.baseGraphic.value);
            iconImg.gameObject.SetActive(sprite != null);

            if (sprite != null) {
                iconImg.sprite = sprite;
            }
        }
    }

    private void UpdateOverlay() {
        overlayCustomImg.gameObject.SetActive(false);
        overlayImg.gameObject.SetActive(false);
        if (tech.graphicOverlay.IsCustom()) {
            Texture2D texture = tech.graphicOverlay.GetTexture();
            
            // The tech_ prefix is the one UpdateNumber uses for its number sprites, so such
            // graphics are not drawn a second time as overlays.
            if (texture != null && texture.name.StartsWith("tech_")) {
                texture = null;
            }

            overlayCustomImg.gameObject.SetActive(texture != null);
            if (texture != null) {
                overlayCustomImg.texture = texture;
            }

            overlayMsk.enabled = overlayMskImg.enabled = tech.graphicOverlay.IsCustom();
        } else {
            Sprite sprite = UIScenarioEditor_CacheManager.instance.GetIcon(tech.graphicOverlay.value);

            if (tech.graphicOverlay.value.StartsWith("tech_")) {
                sprite = null;
            }

            overlayImg.gameObject.SetActive(sprite != null);

            if (sprite != null) {
                overlayImg.sprite = sprite;
            }
        }
    }

    private void UpdateNumber() {
        // If techOverlay resolves to no sprite, an id ending in _1 to _5 selects tech_N; "x_3"
        // gives GetIcon("tech_3"), and at most one suffix can match.
        Sprite sprite = UIScenarioEditor_CacheManager.instance.GetIcon(tech.techOverlay.value);

        //hardcode
        if (sprite == null) {
            for (int i = 1; i <= 5; i++) {
                string number = i.ToString();
                if (tech.id.value.EndsWith("_" + number)) {
                    sprite = UIScenarioEditor_CacheManager.instance.GetIcon("tech_" + number);
                }
            }
        }

        numberImg.gameObject.SetActive(sprite != null);

        if (sprite != null) {
            numberImg.sprite = sprite;
        }
    }
    #endregion

    void Update() {
        if (isDragging) {

        }
    }

    /// <summary>
    /// Clears both events, so a reused cell no longer calls earlier subscribers.
    /// </summary>
    public void Reset() {
        onSelect = null;
        onEndDrag = null;
    }
    
    #region events
    public void OnDrag(PointerEventData eventData) {
        if (!isDragging) {
            return;
        }

        transform.position = eventData.position + dragOffset;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        // Only cells with a tech arm dragging; empty cells still move on top but OnDrag and
        // OnEndDrag ignore them.
        isDragging = tech != null;

        dragOffset = new Vector2(transform.position.x - eventData.position.x, transform.position.y - eventData.position.y);
        
        origPosition = transform.position;

        transform.SetAsLastSibling();
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (!isDragging) {
            return;
        }

        if (onEndDrag != null) {
            onEndDrag(this, transform.position);
        }

        // Runs after the callback, so any move a listener makes to this transform is overwritten.
        transform.position = origPosition;
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (onSelect != null) {
            onSelect(this);
        }
    }
    #endregion

    /// <summary>
    /// Projects the screen point onto the rect's plane and accepts it only inside the Collider2D,
    /// so points inside the rect but outside the collider fall through to whatever lies behind.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera) {
        Vector3 worldLoc = Vector3.zero;
        bool found = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPos, eventCamera, out worldLoc);

        if (found) {
            found = myCollider.OverlapPoint(worldLoc);
        }

        return found;
    }
}
