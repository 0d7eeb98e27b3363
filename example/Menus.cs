/*
 * Builds the Loader and Main menu scenes in code with the Build helpers, connecting components by
 * setting their fields directly and routing button touches to method names on the controllers.
 * Loader makes the loading bar, a hidden privacy notice, the ad manager and the UI camera.
 * MainMenu makes the camera and the audio, then a MenuController with the main pane it starts on
 * and references to the hidden panes, pages and popups it can open, and finally the loading
 * overlay. Depth is set by z in front of the camera at -10: panes at 5, pages at 2, popups at 0,
 * the exit overlay at -1, the loading overlay at -3 and the privacy notice at -5, so a nearer
 * object takes the ray first.
 */
using MIVEFEN.Other.Info;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The Loader and Main scenes. UI sits in front of an orthographic camera on the UI
    /// layer; nearer pages (lower z) take the touches of the panes behind them.</summary>
    static class Menus
    {
        /// <summary>The selectable cars, in menu order: model, name, speed, acceleration, handling.</summary>
        public static readonly (CarModel model, string name, float speed, float accel, float handling)[] Cars =
        {
            (CarModel.Bullet, "Bullet", 0.5f, 0.5f, 0.67f),
            (CarModel.Blaze, "Blaze", 0.5f, 0.67f, 0.5f),
            (CarModel.Sunstorm, "Sunstorm", 0.67f, 0.5f, 0.5f),
            (CarModel.Vice, "Vice", 0.67f, 0.67f, 0.5f),
            (CarModel.FordFiesta, "Ford Fiesta", 0.34f, 0.5f, 0.84f),
            (CarModel.Porsche911GT3, "Porsche 911 GT3", 0.84f, 0.84f, 0.67f),
            (CarModel.BMW328iE36, "BMW 328i E36", 0.5f, 0.5f, 0.5f),
            (CarModel.AstonMartinV12VantageGT3, "Aston Martin V12 Vantage GT3", 0.84f, 0.67f, 0.67f),
            (CarModel.DodgeViper, "Dodge Viper", 0.84f, 0.84f, 0.5f),
            (CarModel.NissanSkyline, "Nissan Skyline", 0.67f, 0.67f, 0.67f),
            (CarModel.FordMustangGT, "Ford Mustang GT", 0.67f, 0.84f, 0.34f),
            (CarModel.ChevroletChevelleSS, "Chevrolet Chevelle SS", 0.5f, 0.67f, 0.34f),
            (CarModel.PlymouthCuda, "Plymouth Cuda", 0.67f, 0.67f, 0.34f),
            (CarModel.R18, "R18", 1f, 1f, 1f),
            (CarModel.AudiR10_1, "Audi R10", 1f, 0.84f, 0.84f),
        };

        public static void Loader()
        {
            // Setting the root to the UI layer makes every child built through Obj inherit it, so
            // the UI camera draws them and its touches can reach them.
            var root = new GameObject("Loader") { layer = UILayer };
            var loader = root.AddComponent<Loader>();
            var barHolder = Obj("LoadingBar", root.transform, 0, -4, 1);
            loader.bar = barHolder.AddComponent<LoadingBar>();
            var bar = Obj("Bar", barHolder.transform, 0, 0);
            // The bar is a child of the LoadingBar object and is scaled to 12 by 0.3; LoadingBar
            // gets its transform through tf.
            bar.transform.localScale = new Vector3(12, 0.3f, 1);
            Render(bar, Mat("LoadingBar", Color.white));
            loader.bar.tf = bar.transform;
            loader.privacyPolicy = Privacy(root.transform);

            // The ad manager has its own root and stays on the default layer.
            new GameObject("AdManager").AddComponent<AdManager>();
            UICamera("UICamera");
        }

        static PrivacyPolicy Privacy(Transform parent)
        {
            // At z -5 the notice is the nearest object built here, in front of the loading overlay
            // at -3. It is inactive, so its components do not run until something activates it.
            var go = Obj("PrivacyPolicy", parent, 0, 0, -5);
            go.SetActive(false);
            // The 18 by 10 box blocks touches on everything behind the notice.
            Box(go, 18, 10);
            var p = go.AddComponent<PrivacyPolicy>();
            p.initialTextObject = UIText("InitialText", go.transform, 2, "This game uses device identifiers to show ads and to count plays. See details.");
            p.errorTextObject = UIText("ErrorText", go.transform, 3, "No internet connection.");
            p.errorTextObject.gameObject.SetActive(false);
            // Passing false for sound gives plain Buttons. Only SeeDetails is kept, as
            // startButton; Accept is reached only through the method name Close.
            p.startButton = Btn("SeeDetails", go.transform, -2, -3, p, "Show", "See details", false);
            Btn("Accept", go.transform, 2, -3, p, "Close", "Accept", false);
            p.progressBar = Obj("ProgressBar", go.transform, 0, -2).AddComponent<Scrollbar>();
            p.progressBar.gameObject.SetActive(false);
            p.scroll = Obj("Scroll", go.transform, 7, 0).AddComponent<Scrollbar>();
            p.scroll.gameObject.SetActive(false);
            var view = Obj("ScrollView", go.transform, 0, 0);
            // Content is a child of ScrollView, and the StoppableScroll added to ScrollView is
            // given that same RectTransform.
            p.contentRect = Obj("Content", view.transform, 0, 0).AddComponent<RectTransform>();
            p.contentRect.sizeDelta = new Vector2(800, 400);
            p.contentRect.gameObject.SetActive(false);
            p.stoppableScroll = view.AddComponent<StoppableScroll>();
            p.stoppableScroll.content = p.contentRect;
            // The paragraph template is an 800 by 100 object with a Text component, built by the
            // function handed to Engine.Asset.
            p.paragraphPrefab = Engine.Asset(() =>
            {
                var paragraph = new GameObject("Paragraph");
                paragraph.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 100);
                paragraph.AddComponent<Text>();
                return paragraph;
            });
            // The EventSystem is a child of the notice, so it is inactive along with it.
            Obj("EventSystem", go.transform, 0, 0).AddComponent<EventSystem>();
            // The as cast gives null if the resource is missing or is not a TextAsset.
            p.dictionaryTextFile = Resources.Load("Common/Text/privacy") as TextAsset;
            return p;
        }

        static Text UIText(string name, Transform parent, float y, string text)
        {
            var t = Obj(name, parent, 0, y).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static void MainMenu()
        {
            // The camera is built first because the option sliders and the store's unlock slider
            // need it to turn touches into world positions.
            var cam = UICamera("UICamera");
            AudioControl();

            var root = new GameObject("Menu") { layer = UILayer };
            var menu = root.AddComponent<MenuController>();

            // The main pane is the only pane left active, so the menu opens on it.
            var mainPane = Obj("MainPane", root.transform, 0, 0, 5).AddComponent<Pane>();
            Label("Title", mainPane.transform, 0, 3.5f, "RACING");
            Btn("Play", mainPane.transform, 0, 1.5f, menu, "PlayAction");
            Btn("Options", mainPane.transform, -4, -1, menu, "OptionsAction");
            Btn("Credits", mainPane.transform, -2, -1, menu, "CreditsAction");
            Btn("Ranking", mainPane.transform, 0, -1, menu, "RankingAction");
            Btn("Achievements", mainPane.transform, 2, -1, menu, "AchievsAction");
            // Only the object is stored; the SALE badge is its child and shows at (0.6, 0.5) from
            // the button.
            menu.unlockButton = Btn("Unlock", mainPane.transform, 4, -1, menu, "UnlockAction", "Unlock all").gameObject;
            Label("SaleBadge", menu.unlockButton.transform, 0.6f, 0.5f, "SALE").gameObject.AddComponent<Sale>();
            // The label starts empty, and Show leaves out empty texts until some text is set.
            Label("TrainingRaces", mainPane.transform, 0, 0.5f, "").gameObject.AddComponent<TrainingRaceCountDisplay>();
            menu.mainPane = mainPane;

            menu.carSelectPane = CarPane(root.transform);
            menu.trackSelectPane = TrackPane(root.transform, menu);
            menu.optionsPage = OptionsPage(root.transform, menu, cam);
            // The credits page's Back button calls the same CreditsAction as the Credits button on
            // the main pane.
            menu.creditsPage = Page("CreditsPage", root.transform, 2);
            menu.creditsPage.AddComponent<Credits>();
            Label("CreditsText", menu.creditsPage.transform, 0, 1, "Made by the racing team");
            Btn("CreditsBack", menu.creditsPage.transform, 0, -3, menu, "CreditsAction", "Back");
            menu.storePage = StorePage(root.transform, cam);

            // At z -1 the exit question lies in front of the pages at 2 and the popups at 0.
            menu.exitOverlay = Page("ExitOverlay", root.transform, -1);
            Label("ExitText", menu.exitOverlay.transform, 0, 1, "Quit the game?");
            Btn("ConfirmExit", menu.exitOverlay.transform, -2, -1, menu, "ConfirmExitAction", "Yes");
            Btn("CancelExit", menu.exitOverlay.transform, 2, -1, menu, "CancelExitAction", "No");

            // The popups sit at z 0. controlsPopup and gpsPopup are stored as components, while
            // noNetPopup and gcDeniedPopup are stored as objects.
            var controls = Page("ControlsPopup", root.transform, 0).AddComponent<PopupControls>();
            Btn("SwipeChoice", controls.transform, -2, 0, controls, "SwipeAction", "Swipe");
            Btn("TiltChoice", controls.transform, 2, 0, controls, "TiltAction", "Tilt");
            Btn("ControlsCancel", controls.transform, 0, -2, controls, "CancelAction", "Cancel");
            menu.controlsPopup = controls;
            var gps = Page("GpsPopup", root.transform, 0).AddComponent<PopupGPS>();
            Btn("GpsContinue", gps.transform, -2, -1, gps, "ContinueAction", "Sign in");
            Btn("GpsCancel", gps.transform, 2, -1, gps, "CancelAction", "Cancel");
            menu.gpsPopup = gps;
            var noNet = Page("NoNetPopup", root.transform, 0).AddComponent<PopupNoNet>();
            Btn("NoNetContinue", noNet.transform, -2, -1, noNet, "ContinueAction", "Continue");
            Btn("NoNetCancel", noNet.transform, 2, -1, noNet, "CancelAction", "Cancel");
            menu.noNetPopup = noNet.gameObject;
            var denied = Page("GcDeniedPopup", root.transform, 0).AddComponent<Popup>();
            Btn("GcDeniedOk", denied.transform, 0, -1, denied, "CancelAction", "OK");
            menu.gcDeniedPopup = denied.gameObject;

            // The main menu's overlay has no GameController and starts disabled.
            Overlay(root.transform, null, false);
        }

        /// <summary>A page in front of the panes; its back surface takes the touches meant for
        /// what lies behind it.</summary>
        static GameObject Page(string name, Transform parent, float z)
        {
            // The 18 by 10 box takes touches meant for the panes behind the page; the page stays
            // inactive until it is opened.
            var page = Obj(name, parent, 0, 0, z);
            Box(page, 18, 10);
            page.SetActive(false);
            return page;
        }

        public static void AudioControl()
        {
            // The audio object has no parent, so it stays on the default layer; it has three child
            // AudioSources with no clips set here.
            var go = new GameObject("AudioControl");
            var audio = go.AddComponent<AudioControl>();
            audio.buttonSound = Obj("ButtonSound", go.transform, 0, 0).AddComponent<AudioSource>();
            audio.magicSound = Obj("MagicSound", go.transform, 0, 0).AddComponent<AudioSource>();
            audio.music = Obj("Music", go.transform, 0, 0).AddComponent<AudioSource>();
            // Only the music loops, at 0.8 volume.
            audio.music.volume = 0.8f;
            audio.music.loop = true;
        }

        /// <summary>The loading overlay, in front of everything but the privacy notice.</summary>
        public static LoadingOverlay Overlay(Transform parent, GameController control, bool enabledAtStart)
        {
            // At z -3 the overlay is in front of the panes, pages, popups and exit overlay, but
            // behind the privacy notice at -5.
            var go = Obj("LoadingOverlay", parent, 0, 0, -3);
            var overlay = go.AddComponent<LoadingOverlay>();
            overlay.loadingRenderer = Render(go, Mat("Overlay", Color.black));
            overlay.loadingCollider = Box(go, 18, 10);
            overlay.enabledAtStart = enabledAtStart;
            overlay.gameController = control;
            // originalLoaderMat keeps the opaque black material the overlay starts with, and
            // loaderMat holds a half-transparent black one.
            overlay.originalLoaderMat = overlay.loadingRenderer.sharedMaterial;
            overlay.loaderMat = Mat("TutorialOverlay", new Color(0, 0, 0, 0.5f));
            // The hints sit at z -0.1, in front of the overlay's own box.
            overlay.hint = Label("LoadingHint", go.transform, 0, 0, "Loading", -0.1f).gameObject;
            overlay.hintTutorial = Label("TapToStart", go.transform, 0, -1, "Tap the screen to start", -0.1f).gameObject;
            overlay.hintTutorialPostRace = Label("TrainingDone", go.transform, 0, -2, "Well done! Choose a car and a track for your next race", -0.1f).gameObject;
            overlay.dots = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The three dots are at x 1.5, 1.8 and 2.1, all hidden at first.
                overlay.dots[i] = Label("Dot" + (i + 1), go.transform, 1.5f + i * 0.3f, 0, ".", -0.1f).gameObject;
                overlay.dots[i].SetActive(false);
            }
            overlay.hint.SetActive(false);
            overlay.hintTutorial.SetActive(false);
            overlay.hintTutorialPostRace.SetActive(false);
            var spinner = go.AddComponent<LoadingSpinner>();
            // The two spinners share one spot and are paired by index with the speeds below, so
            // the outer gets 180 and the inner -360.
            spinner.spinners = new[] { Obj("Spinner", go.transform, 0, -3.5f, -0.1f).transform, Obj("SpinnerInner", go.transform, 0, -3.5f, -0.1f).transform };
            spinner.speeds = new[] { 180f, -360f };
            return overlay;
        }

        static CarSelectPane CarPane(Transform parent)
        {
            // The car pane sits at z 5 like the main pane and starts inactive.
            var go = Obj("CarSelectPane", parent, 0, 0, 5);
            go.SetActive(false);
            var pane = go.AddComponent<CarSelectPane>();
            pane.carNameDisplay = Label("CarName", go.transform, 0, 4, "");
            // The stat rows are at y 1, 0 and -1, each with six bars from Bars.
            var stats = Obj("Stats", go.transform, 5, 1).AddComponent<CarStatsDisplay>();
            stats.speedBar = Bars("Speed", stats.transform, 1);
            stats.accelBar = Bars("Acceleration", stats.transform, 0);
            stats.handlingBar = Bars("Handling", stats.transform, -1);
            pane.carStatsDisplay = stats;
            // GetComponent finds ButtonWithSound because Btn adds it when sound is left at true;
            // both arrows are given the CarSwap sound.
            Btn("CarLeft", go.transform, -6, 0, pane, "CarLeftAction", "<").GetComponent<ButtonWithSound>().type = SoundType.CarSwap;
            Btn("CarRight", go.transform, 6, 0, pane, "CarRightAction", ">").GetComponent<ButtonWithSound>().type = SoundType.CarSwap;
            // Select and CarUnlock are at the same spot, (4, -4).
            pane.selectButton = Btn("Select", go.transform, 4, -4, pane, "SelectAction").gameObject;
            pane.unlockButton = Btn("CarUnlock", go.transform, 4, -4, pane, "UnlockAction", "Unlock").gameObject;
            Btn("CarBack", go.transform, -6, -4, pane, "BackAction", "Back");

            pane.skinButtonSelectedMat = Mat("SkinSelected", Color.white);
            pane.skinButtonUnselectedMat = Mat("SkinUnselected", Color.black);
            pane.skinButtonRenderers = new Renderer[4];
            for (int i = 0; i < 4; i++)
            {
                // The skins are at x -1.5, -0.5, 0.5 and 1.5. Their object names count from 1,
                // while skinNum counts from 0.
                var skin = Obj("Skin" + (i + 1), go.transform, -1.5f + i, -2.5f, -0.2f);
                Box(skin, 0.8f, 0.8f);
                pane.skinButtonRenderers[i] = Render(skin, pane.skinButtonUnselectedMat);
                var button = skin.AddComponent<CarSkinButton>();
                button.control = pane;
                button.skinNum = i;
            }

            pane.dotGray = Mat("DotGray", Color.black);
            pane.dotGreen = Mat("DotGreen", new Color(0, 1, 0));
            // At z 1 the turntable lies behind the pane's controls, and every car model is its
            // child.
            var turntable = Obj("Turntable", go.transform, 0, 0.5f, 1);
            turntable.AddComponent<CarSelectRotator>();
            pane.carDetails = new CarDetails[Cars.Length];
            pane.dots = new MeshRenderer[Cars.Length];
            for (int i = 0; i < Cars.Length; i++)
            {
                var car = Cars[i];
                // The objects are named after the enum value, for example DetailsBullet and,
                // below, ModelBullet.
                var details = Obj("Details" + car.model, go.transform, 0, 0).AddComponent<CarDetails>();
                details.gameObject.AddComponent<Car>().type = car.model;
                details.carName = car.name;
                details.speedStat = car.speed;
                details.accelStat = car.accel;
                details.handlingStat = car.handling;
                details.skins = Skins(car.model.ToString());
                details.mat = Mat("Menu" + car.model, Color.white);
                details.model = Obj("Model" + car.model, turntable.transform, 0, 0);
                Render(details.model, details.mat);
                // Every model starts hidden.
                details.model.SetActive(false);
                pane.carDetails[i] = details;
                // The dots are placed at x = -3.5 + i·0.5, so car 0 is at -3.5 and car 14 at 3.5;
                // all start gray.
                pane.dots[i] = Render(Obj("CarDot" + (i + 1), go.transform, -3.5f + i * 0.5f, -3.5f), pane.dotGray);
            }
            return pane;
        }

        static StatBars Bars(string name, Transform parent, float y)
        {
            var bars = Obj(name + "Bars", parent, 0, y).AddComponent<StatBars>();
            bars.bars = new GameObject[6];
            // The six bars are 0.3 apart, from x 0 to 1.5, and each gets its own white material.
            for (int i = 0; i < 6; i++) bars.bars[i] = Render(Obj(name + "Bar" + (i + 1), bars.transform, i * 0.3f, 0), Mat("Bar", Color.white)).gameObject;
            return bars;
        }

        static TrackSelectPane TrackPane(Transform parent, MenuController menu)
        {
            var go = Obj("TrackSelectPane", parent, 0, 0, 5);
            go.SetActive(false);
            var pane = go.AddComponent<TrackSelectPane>();
            pane.trackNameDisplay = Label("TrackName", go.transform, 0, 4, "");
            pane.trackOverview = Render(Obj("TrackOverview", go.transform, 0, 1), Mat("Overview", Color.white));
            pane.buttonSelectedMat = Mat("TrackSelected", Color.white);
            pane.buttonUnselectedMat = Mat("TrackUnselected", Color.black);
            // The Desert entries are never reversed and differ only in their parameter, 1 to 4;
            // all other tracks use 0.
            var tracks = new (string name, TrackInfo.Track track, bool reversed, int param)[]
            {
                ("Monza", TrackInfo.Track.Monza, false, 0), ("Monza Reversed", TrackInfo.Track.Monza, true, 0),
                ("Canyon", TrackInfo.Track.Canyon, false, 0), ("Canyon Reversed", TrackInfo.Track.Canyon, true, 0),
                ("Country", TrackInfo.Track.Country, false, 0), ("Country Reversed", TrackInfo.Track.Country, true, 0),
                ("Desert 1", TrackInfo.Track.Desert, false, 1), ("Desert 2", TrackInfo.Track.Desert, false, 2),
                ("Desert 3", TrackInfo.Track.Desert, false, 3), ("Desert Solo", TrackInfo.Track.Desert, false, 4),
            };
            pane.tracks = new TrackSelectInfo[tracks.Length];
            pane.buttonRenderers = new Renderer[tracks.Length];
            pane.trackOverviewMats = new Material[tracks.Length];
            for (int i = 0; i < tracks.Length; i++)
            {
                var t = tracks[i];
                // Spaces are removed from the object names, so "Monza Reversed" gives
                // InfoMonzaReversed and TrackMonzaReversed.
                var info = Obj("Info" + t.name.Replace(" ", ""), go.transform, 0, 0).AddComponent<TrackSelectInfo>();
                info.displayName = t.name;
                info.track = t.track;
                info.isReverse = t.reversed;
                info.additionalParam = t.param;
                info.overviewMat = pane.trackOverviewMats[i] = Mat("Overview" + t.name, Color.white);
                pane.tracks[i] = info;
                // The buttons are placed at x = -6.75 + i·1.5, from -6.75 to 6.75 for ten tracks;
                // being 1.4 wide leaves a 0.1 gap between them.
                var button = Obj("Track" + t.name.Replace(" ", ""), go.transform, -6.75f + i * 1.5f, -2, -0.2f);
                Box(button, 1.4f, 0.8f);
                button.AddComponent<TextMesh>().text = t.name;
                pane.buttonRenderers[i] = Render(button, pane.buttonUnselectedMat);
                var select = button.AddComponent<TrackSelectButton>();
                select.control = pane;
                select.trackNum = i;
            }
            Btn("TrackLeft", go.transform, -6, 1, pane, "TrackLeftAction", "<");
            Btn("TrackRight", go.transform, 6, 1, pane, "TrackRightAction", ">");
            pane.raceButton = Btn("Race", go.transform, 4, -4, pane, "RaceAction").gameObject;
            // TrackUnlock calls the menu's UnlockAction, as the main pane's Unlock button does,
            // not a method on the track pane; it shares the spot (4, -4) with Race.
            pane.unlockButton = Btn("TrackUnlock", go.transform, 4, -4, menu, "UnlockAction", "Unlock").gameObject;
            Btn("TrackBack", go.transform, -6, -4, pane, "BackAction", "Back");
            return pane;
        }

        static GameObject OptionsPage(Transform parent, MenuController menu, Camera cam)
        {
            var page = Page("OptionsPage", parent, 2);
            // Close calls the same OptionsAction as the main pane's Options button.
            Btn("OptionsClose", page.transform, 6, 4, menu, "OptionsAction", "Close");
            Settings(page.transform, cam);
            return page;
        }

        /// <summary>The option controls: music and sound sliders on one tab, swipe or tilt steering
        /// on the other. The race's settings panel holds the same.</summary>
        public static void Settings(Transform page, Camera cam)
        {
            // The switcher lives on the page itself. Both tabs start with the off material, and
            // only the sound tab's label is tinted.
            var switcher = page.gameObject.AddComponent<OptionsPageSwitcher>();
            switcher.checkboxOnMat = Mat("CheckboxOn", Color.white);
            switcher.checkboxOffMat = Mat("CheckboxOff", Color.black);
            var soundTab = Btn("SoundTab", page, -2, 3, switcher, "SwitchToSoundPage", "Sound");
            var controlsTab = Btn("ControlsTab", page, 2, 3, switcher, "SwitchToControlsPage", "Controls");
            switcher.soundPageLabel = soundTab.GetComponent<TextMesh>();
            switcher.soundPageLabel.color = new Color(1, 0.8f, 0);
            switcher.soundPageCheckbox = Render(soundTab.gameObject, switcher.checkboxOffMat);
            switcher.controlsPageLabel = controlsTab.GetComponent<TextMesh>();
            switcher.controlsPageCheckbox = Render(controlsTab.gameObject, switcher.checkboxOffMat);

            // The two tab pages sit 0.2 in front of the page so that their controls take the
            // touches.
            switcher.soundPage = Obj("SoundPage", page, 0, 0, -0.2f);
            Slider("MusicSlider", switcher.soundPage.transform, 1, true, cam);
            Slider("SoundSlider", switcher.soundPage.transform, -1, false, cam);

            switcher.controlsPage = Obj("ControlsPage", page, 0, 0, -0.2f);
            var steering = switcher.controlsPage.AddComponent<OptionsControlsSwitcher>();
            var tilt = Btn("Tilt", switcher.controlsPage.transform, -2, 0, steering, "TiltChosenAction", "Tilt");
            var swipe = Btn("Swipe", switcher.controlsPage.transform, 2, 0, steering, "SwipeChosenAction", "Swipe");
            steering.activeTilt = Mat("TiltOn", Color.white);
            steering.inactiveTilt = Mat("TiltOff", Color.black);
            steering.activeSwipe = Mat("SwipeOn", Color.white);
            steering.inactiveSwipe = Mat("SwipeOff", Color.black);
            // Both steering buttons start with the inactive material.
            steering.tiltRenderer = Render(tilt.gameObject, steering.inactiveTilt);
            steering.swipeRenderer = Render(swipe.gameObject, steering.inactiveSwipe);
        }

        /// <summary>A volume slider whose handle runs from x -3 to 3 on a page at the screen's
        /// centre, so the touch's world x is the handle's.</summary>
        static void Slider(string name, Transform parent, float y, bool music, Camera cam)
        {
            // The bar is at z 0.1 behind the handle at -0.1, so touches hit the handle; scaled 6
            // wide, it covers the handle's range from -3 to 3.
            var bar = Obj(name + "Bar", parent, 0, y, 0.1f);
            bar.transform.localScale = new Vector3(6, 0.2f, 1);
            Render(bar, Mat(name + "Bar", Color.white));
            var handle = Obj(name, parent, 0, y, -0.1f);
            Box(handle, 0.6f, 0.6f);
            var slider = handle.AddComponent<VolumeSlider>();
            slider.isMusic = music;
            slider.startX = -3;
            slider.endX = 3;
            slider.mainCam = cam;
            slider.bar = bar.transform;
        }

        static GameObject StorePage(Transform parent, Camera cam)
        {
            var page = Page("StorePage", parent, 2);
            var store = page.AddComponent<StorePage>();
            Label("StoreText", page.transform, 0, 2, "Unlock everything and remove the ads");
            // The unlock handle starts at x -3, the same value as its startX.
            var handle = Obj("UnlockSlider", page.transform, -3, 0, -0.2f);
            Box(handle, 0.8f, 0.8f);
            handle.AddComponent<TextMesh>().text = "slide to unlock >";
            var unlocker = handle.AddComponent<StoreUnlocker>();
            unlocker.mainCam = cam;
            unlocker.startX = -3;
            unlocker.endX = 3;
            unlocker.control = store;
            // Restore is built by hand instead of with Btn because it needs a RestoreButton, which
            // gets the same control and method fields.
            var restore = Obj("Restore", page.transform, -4, -3, -0.2f);
            Box(restore, 1.6f, 0.8f);
            restore.AddComponent<TextMesh>().text = "Restore";
            var restoreButton = restore.AddComponent<RestoreButton>();
            restoreButton.control = store;
            restoreButton.methodToCall = "RestoreAction";
            Btn("StoreBack", page.transform, 4, -3, store, "BackAction", "Back");
            // At z -1 the notice is in front of the page's controls at -0.2, and its 10 by 4 box
            // blocks them while it is shown; it starts inactive.
            var noNet = Obj("NoNetNotice", page.transform, 0, 0, -1);
            Box(noNet, 10, 4);
            var notice = noNet.AddComponent<Popup>();
            Label("NoNetText", noNet.transform, 0, 0.5f, "No internet connection");
            Btn("NoNetOk", noNet.transform, 0, -1, notice, "CancelAction", "OK");
            noNet.SetActive(false);
            store.noNet = noNet;
            return page;
        }
    }
}
