/*
 * A trigger zone that records the package tagged "Package" entering it, but only if that package
 * shares this zone's parent. Storing a package raises OnPackageSet, and the package leaving clears
 * it again. HaveReceivedCorrectPackage stays true while the stored package is still parented
 * alongside this zone.
 */
using System;
using UnityEngine;

namespace Game
{
    public class PackageDestination : MonoBehaviour
    {
        public Action<PackageDestination> OnPackageSet;

        // True if we've recieved the correct package
        public bool HaveReceivedCorrectPackage => setPackage != null && setPackage.parent == transform.parent;

        public int Index { get; private set; }

        private Transform setPackage;

        private void Awake()
        {
            Debug.Log("I am alive");
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Package" && other.transform.parent == transform.parent)
            {
                Debug.Log("setting package");
                SetPackage(other.transform);
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.tag == "Package" && other.transform == setPackage)
            {
                SetPackage(null);
            }
        }

        /// <summary>
        /// The event fires only for a non-null package. Clearing on exit is silent, so listeners
        /// see the change only at the next set.
        /// </summary>
        private void SetPackage(Transform package)
        {
            setPackage = package;

            // Informing FedEx that we've set the package
            if (setPackage != null && OnPackageSet != null)
            {
                Debug.Log("Pew pew");
                OnPackageSet(this);
            }
        }
    }
}
