/*
 * Told by an Observable it watches that the object changed.
 */
namespace CytaVan.Domain.Observer {
    public interface IObserver {
        void OnObjectChanged(object observable);
    }
}
