/*
 * Pairs two portals so that a player entering either one comes out at the other. exitPortal
 * records the arrival portal, so the player reappearing inside its trigger is not sent back. It is
 * cleared when the player leaves that portal. Each teleport hides the player for 0.3 s, plays the
 * effects, then restores the player's velocity.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

namespace Game
{
    public class PortalHandler : MonoBehaviour
    {
        [SerializeField] private Portal portalIn = null;
        [SerializeField] private Portal portalOut = null;

        /// <summary>
        /// The portal the player was last sent to. Entries into it are ignored until the player
        /// leaves it.
        /// </summary>
        private Portal exitPortal = null;

        private readonly Vector2 VECTOR_ZERO = Vector2.zero;

        /// <summary>
        /// Caches each player's Rigidbody2D so GetComponent runs once per player transform. Entries
        /// are never removed.
        /// </summary>
        private Dictionary<Transform, Rigidbody2D> playerRigidbodyDict = new Dictionary<Transform, Rigidbody2D>();

        void Awake()
        {
            portalIn.OnEnter += OnEnteredPortal;
            portalIn.OnExit += OnExitedPortal;
            portalOut.OnEnter += OnEnteredPortal;
            portalOut.OnExit += OnExitedPortal;
        }

        private void OnEnteredPortal(Portal portal, Transform player)
        {
            // Ignores the trigger that fires when the player appears at the destination portal.
            if (portal == exitPortal)
            {
                return;
            }

            if (portal == portalIn)
            {
                exitPortal = portalOut;
                // didEnterIn tells CoTeleport the player came in through portalIn.
                Timing.RunCoroutine(CoTeleport(player, true));
            }
            else
            {
                exitPortal = portalIn;
                Timing.RunCoroutine(CoTeleport(player, false));
            }
        }

        private IEnumerator<float> CoTeleport(Transform player, bool didEnterIn)
        {
            Rigidbody2D playerRigidbody;
            
            if (playerRigidbodyDict.ContainsKey(player))
            {
                playerRigidbody = playerRigidbodyDict[player];
            }
            else
            {
                playerRigidbody = player.GetComponent<Rigidbody2D>();
                playerRigidbodyDict.Add(player, playerRigidbody);
            }
            
            // The velocity is saved before it is zeroed and restored after the delay, so the
            // player leaves with the momentum it entered with.
            var currentVelocity = playerRigidbody.velocity;
            playerRigidbody.velocity = VECTOR_ZERO;
            player.gameObject.SetActive(false);

            Portal _portalIn;
            Portal _portalOut;

            if (didEnterIn)
            {
                _portalIn = portalIn;
                _portalOut = portalOut;
            }
            else
            {
                _portalIn = portalOut;
                _portalOut = portalIn;
            }
            
            // The player is moved while inactive, so it reappears already at the destination.
            player.position = _portalOut.transform.position;
            _portalIn.ShowInEffect();
            yield return Timing.WaitForSeconds(0.3f);
            _portalOut.ShowOutEffect();
            player.gameObject.SetActive(true);
            playerRigidbody.velocity = currentVelocity;
        }

        private void OnExitedPortal(Portal portal)
        {
            // Only leaving the recorded destination clears it. After that, entering that portal
            // teleports the player again.
            if (exitPortal == portal)
            {
                exitPortal = null;
            }
        }
    }
}
