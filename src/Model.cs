/*
 * Declares two nested interfaces with no code or state of their own.
 */
using UnityEngine;

public class Model
{
    // 食材介面
    public interface Food
    {
        void Cooked();
        void Burn();
    }
    // 機器介面
    public interface Machin
    {
        bool SendItem(int _count, Vector3 _pos);

        bool ReciveItem(FoodItemController _food, FoodItem _data);
    }

}
