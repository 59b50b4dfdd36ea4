// BigOS menus manager: title screen, start menu, game start after a save slot, play, and the Escape menu.
using System;
using BigOS.SaveSystem;
using UnityEngine;

namespace BigOS
{
    /// <summary>
    /// TitleScreen (boot; a click shows the start menu, which keeps this state) -> StartGameAfterSelectingSaveSlot
    /// -> InGame (playing) <-> BeingInAMenu (Escape menu or a notice). Callers name the same state differently,
    /// so those names are aliases of one value.
    /// </summary>
    public class BigOSMenusManager : MonoBehaviour
    {
        public enum MenusState
        {
            /// <summary>Title screen and start menu: no slot has started the game yet.</summary>
            TitleScreen,
            /// <summary>WhatNowMenu's "whole menu system is closed": the game has not started.</summary>
            CLOSED = TitleScreen,
            /// <summary>Playing, no menu open: clicks go to the dialogue.</summary>
            InGame,
            WantsToBeOff = InGame,
            dialogue = InGame,
            closed = InGame,
            /// <summary>The in-game menu or a notice has the input.</summary>
            BeingInAMenu,
            AnywhereElse = BeingInAMenu
        }

        public enum UIState
        {
            InMenu,
            InGame,
            _2D = InGame,
            LevelMode
        }

        public MenusState menusState = MenusState.TitleScreen;
        public UIState uiState = UIState.InMenu;
        /// <summary>Seconds spent in play since the menus were last left (0 while not playing).</summary>
        public float timeSinceMenusGotDisabled;
        /// <summary>Invoked when a save slot starts the game.</summary>
        public Action startGameAction;

        [SerializeField] UIAnimator titleScreen;
        [SerializeField] UIAnimator startMenu;
        [SerializeField] UIAnimator inGameMenu;

        bool _startMenuShown;

        public MenusState GetMenuState()
        {
            return menusState;
        }

        public UIState GetUIstate()
        {
            return uiState;
        }

        /// <summary>Per-frame menu work; subclasses call it from their own Update.</summary>
        protected void Update()
        {
            if (menusState == MenusState.TitleScreen && !_startMenuShown && (!titleScreen || Input.GetMouseButtonDown(0)))
                ShowStartMenu();
            if (inGameMenu)
                inGameMenu.SetEnabled(menusState == MenusState.BeingInAMenu);
            timeSinceMenusGotDisabled = menusState == MenusState.InGame ? timeSinceMenusGotDisabled + Time.deltaTime : 0f;
        }

        /// <summary>Escape opens the in-game menu while playing and closes it while it is open.</summary>
        protected void UpdateEscapeMaybe()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
                return;
            if (menusState == MenusState.InGame)
            {
                menusState = MenusState.BeingInAMenu;
                uiState = UIState.InMenu;
            }
            else if (menusState == MenusState.BeingInAMenu)
            {
                GoBackToGameFromMainMenu();
            }
        }

        public virtual void ShowStartMenu()
        {
            _startMenuShown = true;
            if (titleScreen)
                titleScreen.SetEnabled(false);
            startMenu.SetEnabled(true);
            menusState = MenusState.TitleScreen;
            uiState = UIState.InMenu;
        }

        public void HideStartMenu()
        {
            _startMenuShown = true;
            if (titleScreen)
                titleScreen.SetEnabled(false);
            startMenu.SetEnabled(false);
        }

        /// <summary>Starts play after a slot is chosen (which allows saving into it); a menu state set just before (a notice) is kept.</summary>
        public virtual void StartGameAfterSelectingSaveSlot()
        {
            SaveSystemCore.SaveAllowed = true;
            HideStartMenu();
            if (menusState != MenusState.BeingInAMenu)
                EnterGame();
            if (startGameAction != null)
                startGameAction();
        }

        public virtual void GoBackToGameFromMainMenu()
        {
            HideStartMenu();
            EnterGame();
        }

        void EnterGame()
        {
            menusState = MenusState.InGame;
            uiState = UIState.InGame;
            timeSinceMenusGotDisabled = 0f;
        }
    }
}
