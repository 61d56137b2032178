using System;
using System.Collections.Generic;

namespace Soda
{
    /// <summary>
    /// The game's shared notice board.
    /// </summary>
    public static class GNotify
    {
        /// <summary>
        /// The one notifier every scene script watches and sends through.
        /// </summary>
        public static readonly Notifier GAME = new Notifier();
    }

    /// <summary>
    /// Named notices: Send calls, in watch order, every handler watching that name at the time of
    /// the send.
    /// </summary>
    public class Notifier
    {
        /// <summary>
        /// What a sender passed along with a notice.
        /// </summary>
        public class Args
        {
            public object sender;
            public object arg;
        }

        private class Watcher
        {
            public Delegate Handler;
            public bool Once;
        }

        private readonly Dictionary<string, List<Watcher>> _watchers = new Dictionary<string, List<Watcher>>();

        /// <summary>
        /// Calls handler on every notice named name; with once, only on the next one.
        /// </summary>
        public void Watch(string name, Action handler, bool once = false)
        {
            Add(name, handler, once);
        }

        /// <summary>
        /// Calls handler with the notice's Args on every notice named name; with once, only on the
        /// next one.
        /// </summary>
        public void Watch(string name, Action<Args> handler, bool once = false)
        {
            Add(name, handler, once);
        }

        /// <summary>
        /// Stops handler from watching name.
        /// </summary>
        public void Unwatch(string name, Action handler)
        {
            Remove(name, handler);
        }

        /// <summary>
        /// Stops handler from watching name.
        /// </summary>
        public void Unwatch(string name, Action<Args> handler)
        {
            Remove(name, handler);
        }

        /// <summary>
        /// Sends the notice name; every watcher gets the same Args. Handlers that watch or unwatch
        /// during the send take effect from the next send.
        /// </summary>
        public void Send(string name, object sender = null, object arg = null)
        {
            List<Watcher> list;
            if (!_watchers.TryGetValue(name, out list))
            {
                return;
            }
            Watcher[] snapshot = list.ToArray();
            list.RemoveAll(x => x.Once);
            Args args = new Args { sender = sender, arg = arg };
            for (int i = 0; i < snapshot.Length; i++)
            {
                Action plain = snapshot[i].Handler as Action;
                if (plain != null)
                {
                    plain();
                }
                else
                {
                    ((Action<Args>)snapshot[i].Handler)(args);
                }
            }
        }

        private void Add(string name, Delegate handler, bool once)
        {
            List<Watcher> list;
            if (!_watchers.TryGetValue(name, out list))
            {
                list = new List<Watcher>();
                _watchers.Add(name, list);
            }
            list.Add(new Watcher { Handler = handler, Once = once });
        }

        private void Remove(string name, Delegate handler)
        {
            List<Watcher> list;
            if (_watchers.TryGetValue(name, out list))
            {
                list.RemoveAll(x => x.Handler.Equals(handler));
            }
        }
    }
}
