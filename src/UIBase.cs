/*
 * Base for popups: Close plays a sound, destroys the object, removes it from PopupManager under
 * its name minus the last seven characters, drops it from history, shows the history popup, then
 * runs any stored callback.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public delegate void CloseCallback();

    private CloseCallback m_closeCallback;

    public virtual void Show()
    {
    }

    public virtual void Close()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupClose);

        // Destroy takes effect at frame end, so gameObject stays readable below.
        Destroy(gameObject);
        string popupName = gameObject.name.Substring(0, gameObject.name.Length - 7);
        PopupManager.instance.RemovePopup(popupName);

        PopupManager.instance.RemoveHistoryPopup(gameObject);
        PopupManager.instance.ShowHistoryPopup();

        if (m_closeCallback != null)
        {
            m_closeCallback();
        }
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void SetCloseCallback(CloseCallback callback)
    {
        m_closeCallback = callback;
    }
}
