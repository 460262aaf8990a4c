/*
 * Logs from a virtual call on a base-class instance, which prints a; ChildClass's override calls
 * the base first, so an instance of it prints a then b.
 */
using UnityEngine;

public class test : MonoBehaviour {
    public void Start()
    {
        var a = new VirtualMethodInClass();
        a.VirtualMethod();
    }
}

    class VirtualMethodInClass
    {
        public virtual void VirtualMethod()
        {
            Debug.Log("a");
        }
    }
    class ChildClass : VirtualMethodInClass
    {
        public override void VirtualMethod()
        {
            base.VirtualMethod();
            Debug.Log("b");
        }

    }
