/*
 * Contract for components that save state and subscribe on enable, unsubscribe on disable.
 */
using Dalsaza.Tool.Event;
namespace Dalsaza.Tool.Event
{
    public interface IEventManager
    {
        void Save();
        void OnEnable();
        void OnDisable();
    }
}
