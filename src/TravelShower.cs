using RTLTMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The travel panel of a next or previous map: its title, picture and keys ("3/5"); go loads the
/// map's scene and is possible only with enough keys.
/// </summary>
public class TravelShower : MonoBehaviour
{
    public GameObject panel;

    [Header("-> UI")]
    public RTLTextMeshPro title_txt, value_txt;
    public Image map_img;
    public Button go_btn, close_btn;

    public void Show(LevelController.Map _map)
    {
        panel.SetActive(true);
        title_txt.text = _map.title;
        map_img.sprite = _map.map;
        value_txt.text = _map.value;

        go_btn.interactable = _map.allow;
        go_btn.onClick.RemoveAllListeners();
        go_btn.onClick.AddListener(() => SceneManager.LoadScene(_map.name));

        close_btn.onClick.RemoveAllListeners();
        close_btn.onClick.AddListener(Hide);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
