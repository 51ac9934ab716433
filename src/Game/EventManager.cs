/*
 * Gathers the game's events behind Fire methods: each one raises a single event with the arguments
 * it is given, and does nothing when no handler is subscribed. Level code reaches the instance
 * events through scopedInstance. Buttons, UI and input code raise and subscribe to the static
 * events by class name. Handlers run synchronously inside the Fire call, in the order they
 * subscribed.
 */
using System;
using UnityEngine;
using Ninject;

namespace Game {
	/// <summary>
	/// The game's events. The instance events belong to one level: the manager is bound in the
	/// level scope. The static ones last for the whole run, so their subscribers must unsubscribe.
	/// </summary>
	public class EventManager {
		/// <summary>
		/// victorious tells each handler whether the game ended in a win.
		/// </summary>
		public delegate void GameOver(bool victorious);

		public event GameOver OnGameOver;
		public event Action<string> OnInventoryItemSelected;
		public event Action OnZombieHit;
		public event Action OnZombieKilled;

		public static event Action<ControlInput> OnControlTapped;
		public static event Action<ControlInput, bool> OnControlStateChanged;
		/// <summary>
		/// Handlers get the old balance, then the new one, so a spend from 100 to 75 arrives as
		/// (100, 75) and the change is their difference, -25.
		/// </summary>
		public static event Action<int, int> OnDollarsChanged;
		public static event Action<int, int> OnZombucksChanged;
		public static event Action<int> OnEndOfRound;
		public static event Action<Vector2> OnJoystickMoved;
		public static event Action OnPlayerEnterShop;
		public static event Action OnPlayerLeaveShop;
		public static event Action<float> OnPlayerHit;
		public static event Action<string> OnWeaponResearched;
		public static event Action<string> OnWeaponResearchAvailable;
		public static event Action onInsufficientZombucks;

		/// <summary>
		/// The manager of the current level scope.
		/// </summary>
		public static EventManager scopedInstance() {
			// Looked up on each call rather than cached, since the bound instance is replaced with
			// each level scope.
			return UnityInjector.get().Get<EventManager>();
		}

		public void FireOnGameOver(bool victorious) {
			// The null check is needed because an event with no subscribers holds null, and
			// invoking it would throw a NullReferenceException.
			if (OnGameOver != null) OnGameOver(victorious);
		}

		public void FireOnInventoryItemSelected(string item) {
			if (OnInventoryItemSelected != null) OnInventoryItemSelected(item);
		}

		public void FireOnZombieHit() {
			if (OnZombieHit != null) OnZombieHit();
		}

		public void FireOnZombieKilled() {
			if (OnZombieKilled != null) OnZombieKilled();
		}

		/// <summary>
		/// ControlInputButton calls this on each tap, with the input it was set up for.
		/// </summary>
		public static void FireOnControlTapped(ControlInput input) {
			if (OnControlTapped != null) OnControlTapped(input);
		}

		public static void FireOnControlStateChanged(ControlInput input, bool state) {
			if (OnControlStateChanged != null) OnControlStateChanged(input, state);
		}

		public static void FireOnDollarsChanged(int oldValue, int newValue) {
			if (OnDollarsChanged != null) OnDollarsChanged(oldValue, newValue);
		}

		public static void FireOnZombucksChanged(int oldValue, int newValue) {
			if (OnZombucksChanged != null) OnZombucksChanged(oldValue, newValue);
		}

		public static void FireOnEndOfRound(int round) {
			if (OnEndOfRound != null) OnEndOfRound(round);
		}

		public static void FireOnJoystickMoved(Vector2 direction) {
			if (OnJoystickMoved != null) OnJoystickMoved(direction);
		}

		public static void FirePlayerEnterShop() {
			if (OnPlayerEnterShop != null) OnPlayerEnterShop();
		}

		public static void FirePlayerLeaveShop() {
			if (OnPlayerLeaveShop != null) OnPlayerLeaveShop();
		}

		public static void FireOnPlayerHit(float amount) {
			if (OnPlayerHit != null) OnPlayerHit(amount);
		}

		public static void FireOnWeaponResearched(string weapon) {
			if (OnWeaponResearched != null) OnWeaponResearched(weapon);
		}

		public static void FireOnWeaponResearchAvailable(string weapon) {
			if (OnWeaponResearchAvailable != null) OnWeaponResearchAvailable(weapon);
		}

		public static void FireOnInsufficientZombucks() {
			if (onInsufficientZombucks != null) onInsufficientZombucks();
		}
	}
}
