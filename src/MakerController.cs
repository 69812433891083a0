/*
 * A tappable source of one fixed FoodItem. Init shows it only when the current level uses that
 * food, or its next form when nextFood is set. Each tap takes a pooled food object and offers it
 * to the target machine. It accepts no items itself.
 */
using Dalsaza.Client.Sound;
using Dalsaza.SpecialData.Sound;
using UnityEngine;

public class MakerController : MonoBehaviour, CameraController.Click, Model.Machin
{
    public bool nextFood;
    [SerializeField]
    private GameObject targetI;
    private Animator ani;
    public Model.Machin nextMachine;
    public FoodItem item;

    public SFx sfx = SFx.AddFood;

    public void Restart()
    {
        Init();
    }

    public void Init()
    {
        bool pass = GameManager.level.data.ExistFood(nextFood ? item.nextFood : item);
        print($"{name} ___ {pass}");
        ani = GetComponent<Animator>();
        // A hidden maker never resolves nextMachine or calls OnLock.
        if (!pass)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        (nextFood ? item.nextFood : item).level.OnLock();
        nextMachine = targetI.GetComponent<Model.Machin>();
    }

    public bool ClickDown(bool _type=false)
    {
        ani.Play("Click");
        SoundController.Instance.Play((int)sfx);
        // The animation and sound play even when the target refuses the item.
        return SendItem(1, Vector3.zero);
    }

    public void ClickUp()
    {
    }

    public void DoubleClick()
    {
    }

   
    public bool ReciveItem(FoodItemController _food, FoodItem data)
    {
        return false;
    }

    public bool SendItem(int _count, Vector3 _pos)
    {
        // Sends item itself; nextFood affects only the visibility check and the unlock call.
        if (nextMachine.ReciveItem(ObjectPoolManager.Instance.FindEmpty(GameManager.level.foodPrefab.gameObject).GetComponent<FoodItemController>(), item))
        {
            return true;
        }
        return false;
    }

    internal void ShowLevelUp()
    {
        if (!gameObject.active)
            return;

        print(name);
        // The effect plays when the item's level index exceeds the stored one. The first-time
        // default equals the index, so nothing plays on the first run; the index is saved
        // afterwards.
        int count = PlayerPrefs.GetInt($"Count_{name}", item.level.index);

        if(item.level.index > count)
            EffectManager.instance.Show(Dalsaza.SpecialData.Particle.Unlock, transform.position);

        PlayerPrefs.SetInt($"Count_{name}", item.level.index);
    }
}
