/*
 * Spawns a level's customers from a pool and tracks the ones on screen. Init fills the pool with
 * two copies of each prefab and shuffles the seat list, and SetData resets the per-level counters.
 * Every frame, MakeWave releases the next customers entry after its delay while fewer than
 * maximumBuyersAvailable are active. Each customer takes a random free seat and enters from x 10
 * or -10. BuyerController calls back through FinishBuyer and ChekEndGame, and deliveries and holds
 * go to active customers, longest-waiting first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyerManager : MonoBehaviour
{
    /// <summary>
    /// Set by EndLevel; while true, MakeBuyer spawns nothing. AddExtraBuyer clears it.
    /// </summary>
    public bool callEndGame;
    public List<BuyerController> pool = new List<BuyerController>();
    public BuyerController[] prefabsBuyer;
    private int index;
    /// <summary>
    /// Round-robin over the pool, passing over guests still on screen; HideAllBuyer sets index to -1
    /// so the first pick is slot 0.
    /// </summary>
    public BuyerController empetyBuyer
    {
        get
        {
            do
            {
                index++;
                if (index >= pool.Count)
                    index = 0;
            } while (pool[index].GetState());
            return pool[index];
        }
    }

    private LevelData level;
    public List<BuyerController> availableBuyer = new List<BuyerController>();
    /// <summary>
    /// Kept equal to availableBuyer.Count; the loops in ChekDelivery, HoldOne and HoldAll run up to
    /// it.
    /// </summary>
    public int countAvailableBuyer;
    /// <summary>
    /// Number of customers that have left, served or failed, shown through UpdateBuyerCount.
    /// </summary>
    public int countMakeBuyer;
    [SerializeField]
    private List<Transform> poss;
    private Transform nowpos;
    [SerializeField]
    private int wave;
    private int countPos;
    private int count;
    private int randomcash;
    private List<Transform> cashTr = new List<Transform>();
    /// <summary>
    /// Gathers the active seats among the first countPos, then picks one at random. It logs an
    /// error and returns null when every seat is taken.
    /// </summary>
    private Transform posPlayer
    {
        get
        {
            count = 0;
            cashTr.Clear();
            for (int a = 0; a < countPos; a++)
            {
                if (poss[a].gameObject.activeSelf)
                {
                    cashTr.Add(poss[a]);
                    count++;
                }
            }
            if (count == 0)
            {
                Debug.LogError("Not Empety Place");
                return null;
            }
            return cashTr[Random.Range(0, count)];
        }
    }
    [SerializeField]
    private float time;
    [SerializeField]
    private bool end;

    private void Update()
    {
        MakeWave();
    }

    public void Init()
    {
        // Two instances of every prefab.
        for (int r = 0; r < 2; r++)
            for (int a = 0; a < prefabsBuyer.Length; a++)
            {
                pool.Add(Instantiate(prefabsBuyer[a], transform));
            }
        HideAllBuyer();
        availableBuyer = new List<BuyerController>();
        List<Transform> cashPoss = new List<Transform>();
        countPos = poss.Count;
        // Pulls seats out of poss one at a time at random indices, then appends them back, so poss
        // is left reordered.
        for (int a = countPos - 1; a > -1; a--)
        {
            randomcash = UnityEngine.Random.Range(0, a);
            cashPoss.Add(poss[randomcash]);
            poss.RemoveAt(randomcash);
        }
        poss.AddRange(cashPoss);
    }

    /// <summary>
    /// Hides the previous level's customers and frees every seat before resetting the wave and
    /// counters.
    /// </summary>
    public void SetData(LevelData _level)
    {
        for (int a = 0, i = availableBuyer.Count; a < i; a++)
        {
            availableBuyer[a].Hide();

        }
        for (int a = poss.Count - 1; a > -1; a--)
        {
            poss[a].gameObject.SetActive(true);
        }
        level = _level;
        wave = 0;
        time = 0;
        end = false;
        callEndGame = false;
        availableBuyer.Clear();
        countAvailableBuyer = countMakeBuyer = 0;
    }

    public void MakeWave()
    {
        if (end)
            return;
        // time counts from the previous spawn, so each entry's delay runs from the one before it.
        // wave is the next entry to release, and end stops spawning once all entries are used.
        time += Time.deltaTime;
        for (int a = 0, i = level.customers.Length; a < i; a++)
        {
            if (countAvailableBuyer < level.maximumBuyersAvailable && time > level.customers[wave].delay)
            {
                MakeBuyer(wave);
                wave++;
                time = 0;
                if (wave >= level.customers.Length)
                {
                    end = true;
                    break;
                }
            }
        }
    }

    internal void Hide()
    {
        HideAllBuyer();
    }

    /// <summary>
    /// The new customer is the last one added, so it sits at index countAvailableBuyer. Its start
    /// is 10 or -10 on x at the seat's height, and the seat is hidden so no other customer picks
    /// it.
    /// </summary>
    public void MakeBuyer(int _wave)
    {
        if (callEndGame)
            return;
        availableBuyer.Add(empetyBuyer);
        nowpos = posPlayer;
        Vector3 newTarget = nowpos.localPosition;
        if (Random.RandomRange(0, 2) == 0)
            newTarget = new Vector2(10, newTarget.y);
        else
            newTarget = new Vector2(-10, newTarget.y);

        nowpos.gameObject.SetActive(false);
        availableBuyer[countAvailableBuyer].Born(level.customers[_wave].foods, newTarget, nowpos, level.waitingTime, level.holdTime, level.extraTimeReciveFood);
        countAvailableBuyer++;
    }

    internal void Restart()
    {
        HideAllBuyer();
    }

    /// <summary>
    /// Counts every finish. countAvailableBuyer drops only when the customer was actually in the
    /// list, so a repeated call is not subtracted twice.
    /// </summary>
    public void FinishBuyer(BuyerController _buyerController)
    {
        countMakeBuyer++;
        GameManager.level.UpdateBuyerCount(countMakeBuyer);
        if (availableBuyer.Remove(_buyerController))
            countAvailableBuyer--;
    }

    /// <summary>
    /// Ends the level only when no customer is active and every entry has been spawned.
    /// </summary>
    public void ChekEndGame()
    {
        if (countAvailableBuyer == 0 && wave >= level.customers.Length)
        {
            GameManager.level.EndLevel();
        } 
    }

    /// <summary>
    /// Rewinds three entries so the last three customers spawn again, and takes three off the
    /// finished count; for example, wave 10 becomes 7.
    /// </summary>
    public void AddExtraBuyer()
    {
        callEndGame = false;
        countMakeBuyer -= 3;
        GameManager.level.UpdateBuyerCount(countMakeBuyer);
        wave -= 3;
        end = false;
    }

    public bool ChekDelivery(Sprite _sprite, Vector3 _pos)
    {
        // Sorting first gives the dish to the customer who has waited longest.
        UpdateSort();
        for (int a = 0; a < countAvailableBuyer; a++)
        {
            if (availableBuyer[a].ChekDelivery(_sprite, _pos))
            {
                return true;
            }
        }
        return false;
    }

    public void HideAllBuyer()
    {
        for (int a = 0, i = pool.Count; a < i; a++)
        {

            pool[a].Hide();
        }
        index = -1;

    }

    /// <summary>
    /// Selection sort into cashBuyer by descending time, with ties keeping their earlier order.
    /// Times [1, 5, 3] become [5, 3, 1].
    /// </summary>
    private void UpdateSort()
    {
        cashBuyer.Clear();

        for (int a = 0, i = availableBuyer.Count; a < i; a++)
        {
            int _index = 0;
            for (int b = 0, v = availableBuyer.Count; b < v; b++)
            {
                if (availableBuyer[b].time > availableBuyer[_index].time)
                {
                    _index = b;
                }
            }
            cashBuyer.Add(availableBuyer[_index]);
            availableBuyer.RemoveAt(_index);
        }
        availableBuyer.AddRange(cashBuyer);
    }
    public List<BuyerController> cashBuyer = new List<BuyerController>();
    /// <summary>
    /// Holds the active customer with the largest time; Hold ignores it unless that customer is
    /// waiting for food.
    /// </summary>
    public void HoldOne()
    {
        if (countAvailableBuyer == 0)
            return;
        int _index = 0;
        for (int a = 1; a < countAvailableBuyer; a++)
        {
            if (availableBuyer[a].time > availableBuyer[_index].time)
            {
                _index = a;
            }
        }
        availableBuyer[_index].Hold();
    }

    public void HoldAll()
    {
        for (int a = 0; a < countAvailableBuyer; a++)
            availableBuyer[a].Hold();
    }

    internal void EndLevel()
    {
        callEndGame = true;
    }
}
