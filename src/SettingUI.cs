/*
 * Settings panel. On open, the two slider buttons are set from AudioManager's mute flags and then
 * given callbacks that write the inverted value back, so IsOn means not muted. Restart hands off
 * to BattleCenter and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : UIBase
{
    public SliderButton musicSliderButton, audioSliderButton;

    public override void OnOpen()
    {
        base.OnOpen();
        // The IsOn setter only moves the handle and never invokes onValueChanged, so this sync
        // does not write back to AudioManager.
        musicSliderButton.IsOn = !Singleton<AudioManager>.Instance.IsMusicMute;
        audioSliderButton.IsOn = !Singleton<AudioManager>.Instance.IsAudioMute;
        musicSliderButton.onValueChanged = OnClickMusicToggle;
        audioSliderButton.onValueChanged = OnClickAudioToggle;
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public override void OnClose()
    {
        base.OnClose();
        Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }


    public void OnClickRestart()
    {
        Singleton<BattleCenter>.Instance.Btn_Restart();
        Close();
    }

    public void OnClickMusicToggle(bool isOn)
    {
        Singleton<AudioManager>.Instance.IsMusicMute = !isOn;
    }

    public void OnClickAudioToggle(bool isOn)
    {
        Singleton<AudioManager>.Instance.IsAudioMute = !isOn;
    }
}
