/*
 * Keeps an observer list plus a Commited flag. The flag is true on construction and after Commit
 * and false after each Notify, so CommitAndNotify always ends with it false.
 */
using System.Collections.Generic;

namespace CytaVan.Domain.Observer {
    public class Observable {
        private List<IObserver> _observers;
        private bool _commited;

        public Observable () {
            _observers = new List<IObserver>();
            _commited = true;
        }
        
        public bool Commited {
            get { return _commited; }
        }

        public void AddObserver(IObserver observer) {
            // Duplicates are allowed: an observer added twice is notified twice and needs two
            // removals.
            _observers.Add (observer);
        }

        public void RemoveObserver(IObserver observer) {
            if (_observers.Contains (observer)) {
                _observers.Remove (observer);
            }
        }

        public void Commit() {
            _commited = true;
        }

        public void Notify () {
            // Observers must not add or remove observers inside OnObjectChanged, because changing
            // the list during foreach throws.
            foreach (IObserver observer in _observers) {
                observer.OnObjectChanged (this);
            }
            _commited = false;
        }

        public void CommitAndNotify ()
        {
            Commit();
            Notify();
        }
    }
}
