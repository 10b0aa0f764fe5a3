/*
 * Lets an object report an integer identifier through a single GetID call.
 */
namespace UnityGame.App.Manager {


    public interface IID {

        int GetID();

    }

}
