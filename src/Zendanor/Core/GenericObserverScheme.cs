/*
 * Two versions of the observer pattern: one whose notifications carry GameStatisticData, and a
 * generic one whose payload type is T. Each observable base keeps its subscribers in a list.
 * AddObserver appends, RemoveObserver takes out the first matching entry, and NotifyObserver
 * passes the same payload to every subscriber in subscription order. Nothing stops an observer
 * from being added twice; it is then notified twice per call and must be removed twice.
 */
using System;
using System.Collections.Generic;
using Zendanor.Data;

using Object = UnityEngine.Object;

namespace Zendanor.Core
{
    //=========================================================================
    // Scheme:
    //-------------------------------------------------------------------------

    /// Реализовать интерфейс обсервера
    public interface IObserver
    {
        /// Функция вызова обсервера (один параметр)
        void Notify(GameStatisticData gameData);
    }

    /// Реализовать интерфейс обсерваемого
    public interface IObservable
    {
        /// Функция подписки обсервера
        void AddObserver(IObserver observer);

        /// Функция отписки обсервера
        void RemoveObserver(IObserver observer);

        /// Оповещение подписчиков (с одним параметром)
        void NotifyObserver(GameStatisticData gameData);
    }

    //=========================================================================
    // Базовые класы для использования паттерна обсервер:
    //-------------------------------------------------------------------------

    public class ObservableBase : IObservable
    {
        // Подписанные обсерверы
        List<IObserver> _observers = new List<IObserver>();

        //---------------------------------------------------------------------

        /// Подписка нового обсервера
        public void AddObserver(IObserver observer)
        { _observers.Add(observer); }

        //---------------------------------------------------------------------

        /// Отписка обсервера
        public void RemoveObserver(IObserver observer)
        { _observers.Remove(observer); }

        //---------------------------------------------------------------------

        /// Оповещение подписаных обсерверов
        public void NotifyObserver(GameStatisticData gameData)
        {
            // A foreach over a List throws InvalidOperationException if the list changes during
            // the loop, so observers must not subscribe or unsubscribe from inside Notify. An
            // exception thrown by one observer also stops delivery to the observers after it.
            foreach (var observer in _observers)
                observer.Notify(gameData);
        }
    }

    //=========================================================================
    // Базовые класы для использования паттерна обсервер с обобщенным типом аргумента:
    //-------------------------------------------------------------------------
    public interface IObserverGeneric<T> 
    {
        /// Функция вызова обсервера (один параметр)
        void Notify(T gameData);
    }

    //=========================================================================
    // Базовые класы для использования паттерна обсервер с обобщенным типом аргумента:
    //-------------------------------------------------------------------------

    public interface IObservableGeneric<T> 
    {
        /// Функция подписки обсервера
        void AddObserver(IObserverGeneric<T> observer);

        /// Функция отписки обсервера
        void RemoveObserver(IObserverGeneric<T> observer);

        /// Оповещение подписчиков (с одним параметром)
        void NotifyObserver(T gameData);
    }

    //=========================================================================

    public class ObservableGenericBase<T> : IObservableGeneric<T>
    {
        // Подписанные обсерверы 
        List<IObserverGeneric<T>> _observers = new List<IObserverGeneric<T>>();
        //---------------------------------------------------------------------
        
        /// Подписка нового обсервера
        public void AddObserver(IObserverGeneric<T> observer)
        { _observers.Add(observer); }

        //---------------------------------------------------------------------
        
        /// Отписка обсервера
        public void RemoveObserver(IObserverGeneric<T> observer)
        { _observers.Remove(observer); }

        //---------------------------------------------------------------------
        
        /// Оповещение подписаных обсерверов
        public void NotifyObserver(T gameData)
        {
            // The delivery rules match the non-generic base: subscription order, one call per list
            // entry, and no list changes while the loop runs. A null entry accepted by AddObserver
            // makes this loop throw NullReferenceException.
            foreach (var observer in _observers)
                observer.Notify(gameData);
        }
    }

    //=========================================================================
}
