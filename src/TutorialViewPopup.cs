/*
 * Lists every tutorial entry as a scroll-view item; choosing one hides this popup, records it in
 * popup history and opens TutorialPopup at that entry. Start fills the grid before setting the
 * clip region, then resets the scroll position.
 */
using UnityEngine;

public class TutorialViewPopup : UIBase
{
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UIGrid grid;
    public UIPanel scrollViewPanel;
    public UIScrollView scrollView;
    public GameObject scrollViewItem;

    public void Start()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);
        titleLabel.text = LocalizeManager.instance.Get("TutorialSeeAgain");
        titleShadowLabel.text = titleLabel.text;

        AddItems();
        SetScrollViewSize();

        scrollView.ResetPosition();
    }

    private void AddItems()
    {
        // One random color index, 0 to 3 because the upper bound is exclusive, is shared by every
        // item in this list.
        int colorIndex = Random.Range(0, 4);
        int count = GameManager.instance.GetTutorialTextDataListCount();
        for (int i = 0; i < count; ++i)
        {
            // Tutorial data is looked up by a 1-based index, so loop step 0 fetches entry 1.
            TutorialTextData data = GameManager.instance.GetTutorialTextData(i + 1);

            GameObject instance = GameObject.Instantiate(scrollViewItem) as GameObject;
            if (instance == null)
            {
                continue;
            }

            TutorialViewItem item = instance.GetComponent<TutorialViewItem>();
            if (item == null)
            {
                continue;
            }

            // The localization key pads the index to two digits, so index 7 gives TutorialText07.
            item.Init(data.index, colorIndex,
                LocalizeManager.instance.Get(string.Format("TutorialText{0:00}", data.index)), OnClickPopupItem);
            item.transform.parent = grid.transform;
            item.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void SetScrollViewSize()
    {
        // Keeps the clip width and height but moves the clip center to the origin.
        scrollViewPanel.baseClipRegion = new Vector4(0f, 0f,
            scrollViewPanel.baseClipRegion.z, scrollViewPanel.baseClipRegion.w);
    }

    private void OnClickPopupItem(int index)
    {
        // Recorded before hiding so the history can show this popup again later.
        PopupManager.instance.AddHistoryPopup(gameObject);
        Hide();

        TutorialPopup popup = PopupManager.instance.Show<TutorialPopup>(false);
        popup.Init(index);
    }
}
