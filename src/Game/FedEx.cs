/*
 * Opens the prison door once every package destination holds its correct package. On wake it
 * gathers destinations from beneath destinationHolder and subscribes to each one's OnPackageSet.
 * Each time any destination reports a package, all gathered destinations are checked again. Only
 * when every one of them passes is prisonDoor deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class FedEx : MonoBehaviour
    {
        [SerializeField] private GameObject prisonDoor;
        [SerializeField] private Transform destinationHolder;

        private List<PackageDestination> destinations = new List<PackageDestination>();

        void Awake()
        {
            Init();
        }

        private void Init()
        {
            // Exctracting all the destinations
            foreach (Transform item in destinationHolder)
            {
                // Only grandchildren of destinationHolder are searched. The break keeps at most
                // one tagged child per item, the first one found.
                foreach (Transform child in item)
                {
                    if (child.tag == "PackageDestination")
                    {
                        // The tagged child must carry a PackageDestination component.
                        var destination = child.GetComponent<PackageDestination>();
                        destination.OnPackageSet += SetCorrectPackageBool;
                        destinations.Add(destination);
                        Debug.Log($"Added {destination.gameObject.name}");
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// This runs only when a destination stores a non-null package. It returns at the first
        /// destination that is not satisfied. With three destinations and two correct, nothing
        /// happens; when the third gets its package, the door opens.
        /// </summary>
        private void SetCorrectPackageBool(PackageDestination destination)
        {
            Debug.Log($"Birdy {destination.name}");
            
            // Checking that all destinations have received the correct package
            for (int i = 0; i < destinations.Count; i++)
            {
                if (!destinations[i].HaveReceivedCorrectPackage)
                {
                    return;
                }
            }

            ReleasePrisoner();
        }

        private void ReleasePrisoner()
        {
            Debug.Log("Releasing prisoner");
            // Nothing in this class reactivates the door.
            prisonDoor.gameObject.SetActive(false);
        }
    }
}
