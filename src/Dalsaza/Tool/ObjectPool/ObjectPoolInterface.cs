/*
 * Contract pooled items implement: report whether they are active, and hide themselves.
 */
namespace Dalsaza.Tool.ObjectPool
{
    public interface ObjectPoolInterface
    {
        bool GetState();
        void Hide();
    }
}
