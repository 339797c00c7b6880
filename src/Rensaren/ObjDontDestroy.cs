/*
 * Keeps its GameObject alive across scene loads by calling DontDestroyOnLoad in Awake.
 */
using UnityEngine;

namespace Rensaren
{
    //  確認用obj
    public class ObjDontDestroy : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyON();
        }

        private void DontDestroyON()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
