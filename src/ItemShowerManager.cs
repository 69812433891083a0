/*
 * Passes requests to animate a value from a start point to a target point on to a pool of Move
 * objects; Init must run before Born.
 */
using Dalsaza.Tool.ObjectPool;
using System;
using UnityEngine;


public class ItemShowerManager : MonoBehaviour
{
    public ObjectPool<Move> poolMove;

    public void Init()
    {
        poolMove.Init();
    }

    public void Born(Vector2 _start, Vector2 _target, int _value, Sprite _sr, Action _action)
    {
        poolMove.EmptyObject.Born(_start, _target, _value, _sr, _action);
    }
}
