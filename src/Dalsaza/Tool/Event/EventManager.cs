using System;

namespace Dalsaza.Tool.Event
{
    /// <summary>
    /// Global events; Save is raised by GameManager on application pause and quit.
    /// </summary>
    public class EventManager
    {
        public static EventManager instance = new EventManager();

        public Action Save;
    }
}
