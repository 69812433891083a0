/*
 * A slice shows its package's reward icon and count, plus the claimed marker when the saved flag
 * is set; Claim and ResetData only write that flag, so Show has to run again before the marker
 * changes.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Spiner
{
    /// <summary>
    /// One slice of the wheel. Its claim is kept in PlayerPrefs under "SpinClaim_" + its name.
    /// </summary>
    public class ItemSpiner : MonoBehaviour
    {
        public Spiner.package package;

        [Header("-> UI")]
        public Image icon_img;
        public RTLTextMeshPro count_txt;
        public GameObject claimed_obj;

        [HideInInspector]
        public float DefaultPos;

        /// <summary>
        /// The key uses the GameObject's name, so slices with the same name share one flag; a
        /// missing key reads as not claimed.
        /// </summary>
        public bool claim
        {
            get
            {
                return PlayerPrefs.GetInt("SpinClaim_" + name, 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("SpinClaim_" + name, value ? 1 : 0);
            }
        }

        public void Show()
        {
            icon_img.sprite = package.reward.GetSprite;
            count_txt.text = package.reward.count.ToString();
            claimed_obj.SetActive(claim);
        }

        public void Claim()
        {
            claim = true;
        }

        public void ResetData()
        {
            claim = false;
        }
    }
}
