/*
 * Resolves each GameObject in _targets to its Model.Machin component in Awake and stores it in
 * targets at the same index.
 */
using UnityEngine;

public class MakerMachineController : MonoBehaviour
{
    public enum State
    {
        Idle,
        WaitForClick,
        Filling,
    }

    public MakerData data;
    public GameObject[] _targets;
    public Model.Machin[] targets;
    private int length;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        length = _targets.Length;
        targets = new Model.Machin[length];
        for (int i = 0; i < length; i++)
        {
            targets[i] = _targets[i].GetComponent<Model.Machin>();
        }
    }
}
