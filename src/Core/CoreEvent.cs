/*
 * Defines two Unity event-system handler contracts, one taking no argument and one receiving an
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityGame.Core {
    public interface IReceiveEvent :IEventSystemHandler
    {

        void OnReceive();

    }

    public interface IRecieveEventObject : IEventSystemHandler
    {

        void OnReceive(object obj);

    }

}
