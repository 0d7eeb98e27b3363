/*
 * Builds, in code, the whole race scene around a GameController. It makes a main follow camera and
 * an auxiliary camera that skip the UI layer, a UI camera, and a UIControl tree of HUD labels,
 * overlays, top buttons, pedals, help steps and settings. Build wires these pieces into
 * GameController and UIControl fields and returns the controller, so Tracks.Race can add the track
 * prefabs to it. Each helper builds one subtree under the UIControl and either returns it or
 * stores it on ui; overlays, hints and help steps start inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>What every race scene holds: the GameController with its timer, cameras and
    /// settings, the race UI with its buttons and pedals, the help steps and the loading overlay.
    /// The UI lies far above the tracks, seen by its own orthographic camera.</summary>
    static class RaceUI
    {
        /// <summary>
        /// Every UI element is placed relative to this point; the UI camera stands 10 units from it
        /// on z.
        /// </summary>
        static readonly Vector3 uiOrigin = new Vector3(0, 1000, 0);

        public static GameController Build(bool debug)
        {
            Menus.AudioControl();

            var mainCam = new GameObject("MainCamera") { tag = "MainCamera" };
            mainCam.transform.position = new Vector3(0, 10, -40);
            // ~(1 << UILayer) sets every bit but the UI layer's, so this camera never draws UI
            // objects.
            mainCam.AddComponent<Camera>().cullingMask = ~(1 << UILayer);
            mainCam.AddComponent<MainCam>();
            mainCam.AddComponent<EventMaskDisabler>();
            mainCam.AddComponent<AudioListener>();
            // The follow camera is the only entry in the camera controller's list and, in debug,
            // also ChangeCam's carCameras.
            var follow = mainCam.AddComponent<CarCameras>();

            var root = new GameObject("GameController");
            var control = root.AddComponent<GameController>();
            control.timer = root.AddComponent<Timer>();
            control.camControl = root.AddComponent<CarCamerasController>();
            control.camControl.cameras = new[] { follow };
            control.wallMaterial = Tracks.Wall;
            // The auxiliary camera is a child of the controller and starts at the main camera's
            // (0, 10, -40); its own CarCameras is set to distance 12 and height 5.
            control.auxCam = Obj("AuxCamera", root.transform, 0, 10, -40);
            control.auxCam.AddComponent<Camera>().cullingMask = ~(1 << UILayer);
            control.auxCam.AddComponent<EventMaskDisabler>();
            var aux = control.auxCam.AddComponent<CarCameras>();
            aux.distance = 12;
            aux.height = 5;

            var cam = UICamera("UICamera");
            cam.transform.position = uiOrigin + new Vector3(0, 0, -10);
            // Woken after the single-touch controller, so several fingers count at once.
            var multi = cam.gameObject.AddComponent<MTouchSCamController>();
            multi.cam = cam;
            // Only the UI layer's bit is set in the multi-touch controller's mask.
            multi.layerMask = 1 << UILayer;

            // The UIControl's object is put on the UI layer and at uiOrigin, and the elements
            // below are placed under its transform.
            var ui = new GameObject("RaceUI") { layer = UILayer }.AddComponent<UIControl>();
            ui.transform.position = uiOrigin;
            control.ui = ui;
            Hud(ui);
            ui.raceFinishedOverlay = Results(ui);
            // The exit prompt sits at z -1 relative to the UI, nearer the UI camera's z of -10
            // than the result panel at -0.5, and starts hidden; its buttons name the UIControl
            // actions ConfirmExitAction and CancelExitAction.
            ui.exitOverlay = Obj("ExitOverlay", ui.transform, 0, 0, -1);
            Box(ui.exitOverlay, 18, 10);
            Label("ExitText", ui.exitOverlay.transform, 0, 1, "Leave the race?");
            Btn("ConfirmExit", ui.exitOverlay.transform, -2, -1, ui, "ConfirmExitAction", "Yes");
            Btn("CancelExit", ui.exitOverlay.transform, 2, -1, ui, "CancelExitAction", "No");
            ui.exitOverlay.SetActive(false);
            ui.loader = Label("QuitLoader", ui.transform, 0, 0, "Loading...", -4).gameObject;
            ui.loader.SetActive(false);

            // The top row lies at y 4.4, 1.8 apart from x -8, and only the pause button gets
            // IsTutorialDisable; Reset and Help sit at the right edge.
            var menu = Btn("Menu", ui.transform, -8, 4.4f, ui, "MenuAction", "||");
            menu.gameObject.AddComponent<IsTutorialDisable>();
            Btn("Settings", ui.transform, -6.2f, 4.4f, ui, "SettingsAction");
            var auxButton = Btn("AuxCam", ui.transform, -4.4f, 4.4f, ui, "AuxCamAction", "Camera");
            var reset = Btn("Reset", ui.transform, 8, 2, ui, "ResetCarAction");
            var help = Btn("Help", ui.transform, 8, 3.2f, ui, "HelpAction", "?");
            // These four hide together when settings open; the Settings button itself is not among
            // them.
            ui.buttonsToHideWithSettings = new[] { menu.gameObject, auxButton.gameObject, reset.gameObject, help.gameObject };

            // The settings menu hangs off the GameController root, not the UIControl, so it is
            // placed at uiOrigin directly and given the UI layer by hand.
            var settings = Obj("SettingsMenu", root.transform, uiOrigin).AddComponent<SettingsMenu>();
            settings.gameObject.layer = UILayer;
            settings.panel = Obj("SettingsPanel", settings.transform, 0, 0, 1);
            Box(settings.panel, 14, 8);
            // Menus.Settings gets the UI camera and fills the panel, which then starts hidden.
            Menus.Settings(settings.panel.transform, cam);
            settings.panel.SetActive(false);

            Pedals(ui, cam);
            ui.ingameHelp = IngameHelp(ui.transform);
            control.helpController = HelpSteps(ui);
            // The same FirstTimeHelp component is stored on both the controller and the UI, and
            // starts inactive.
            control.firstTimeHelp = ui.firstTimeHelp = Label("FirstTimeHelp", ui.transform, 0, 2.5f, "Hold the pedal to go, steer to stay on the track").gameObject.AddComponent<FirstTimeHelp>();
            ui.firstTimeHelp.gameObject.SetActive(false);
            // The GAS and BRAKE labels sit at x 6.5 and 4, near the throttle and brake pedals at 7
            // and 4.5, under one parent so they can be toggled together.
            ui.tutorialLabels = Obj("TutorialLabels", ui.transform, 0, 0);
            Label("ThrottleLabel", ui.tutorialLabels.transform, 6.5f, -1.5f, "GAS");
            Label("BrakeLabel", ui.tutorialLabels.transform, 4, -1.5f, "BRAKE");
            Menus.Overlay(ui.transform, control, true);

            // These panels are built only with --debug, which reaches here through Tracks.Race.
            if (debug)
            {
                var panels = new GameObject("DebugPanels");
                var changeCam = panels.AddComponent<ChangeCam>();
                changeCam.carCameras = follow;
                changeCam.gameController = control;
                var ads = panels.AddComponent<InGameAdControll>();
                ads.inGameCanvas = Obj("InGameCanvas", panels.transform, 0, 0);
                ads.inGameCount = Obj("InGameCount", ads.inGameCanvas.transform, 0, 0).AddComponent<Text>();
                ads.adLoaded = Obj("AdLoaded", ads.inGameCanvas.transform, 0, 0).AddComponent<Text>();
            }
            return control;
        }

        static void Hud(UIControl ui)
        {
            // The countdown object carries an AudioSource beside Countdown and two empty clips
            // named Beep and Go; it starts inactive.
            var countdown = Label("Countdown", ui.transform, 0, 1, "");
            countdown.gameObject.AddComponent<AudioSource>();
            ui.countdown = countdown.gameObject.AddComponent<Countdown>();
            ui.countdown.soundClips = new[] { new AudioClip { name = "Beep" }, new AudioClip { name = "Go" } };
            countdown.gameObject.SetActive(false);
            // The lap and time labels are nested in LapPanel and TimePanel, so moving a panel
            // moves its label; best lap and place hang directly off the UI.
            ui.lapDisplay = Label("Lap", Obj("LapPanel", ui.transform, -6, 3).transform, 0, 0, "");
            ui.bestLapDisplay = Label("BestLap", ui.transform, -6, 2.4f, "");
            ui.timeDisplay = Label("Time", Obj("TimePanel", ui.transform, 0, 4.4f).transform, 0, 0, "");
            ui.placeDisplay = Label("Place", ui.transform, 6, 4.4f, "");
            // SpeedDisplay sits low in the centre at y -4, with the rpm label half a unit under
            // the speed label.
            var speed = Obj("SpeedDisplay", ui.transform, 0, -4);
            speed.AddComponent<ScaleToRatio>();
            ui.speedDisplay = speed.AddComponent<SpeedDisplay>();
            ui.speedDisplay.speedDisplay = Label("Speed", speed.transform, 0, 0, "0");
            ui.speedDisplay.rpmDisplay = Label("Rpm", speed.transform, 0, -0.5f, "");
            ui.speedDisplay.speedBarMaterial = Mat("SpeedBar", Color.white);
            var wrongWay = Label("WrongWay", ui.transform, 0, 2, "WRONG WAY");
            // Only the renderer is disabled, so the object and its WrongWayDisplay stay active
            // while the text stays unseen.
            wrongWay.GetComponent<Renderer>().enabled = false;
            ui.wrongWayDisplay = wrongWay.gameObject.AddComponent<WrongWayDisplay>();
        }

        static RaceFinishedOverlay Results(UIControl ui)
        {
            // The panel sits at z -0.5 with an 18 × 10 box and is made inactive once it is filled.
            var go = Obj("Results", ui.transform, 0, 0, -0.5f);
            Box(go, 18, 10);
            var results = go.AddComponent<RaceFinishedOverlay>();
            results.timeLabel = Label("TimeLabel", go.transform, 3, 3, "");
            // The rows array is fixed at four; row i at y 2 - i shows i + 1, so Place1 is at y 2
            // and Place4 at y -1.
            results.places = new RaceFinishedPlace[4];
            for (int i = 0; i < 4; i++)
            {
                var row = Obj("Place" + (i + 1), go.transform, 0, 2 - i);
                var place = row.AddComponent<RaceFinishedPlace>();
                place.placeDisplay = Label("PlaceNumber" + (i + 1), row.transform, -5, 0, (i + 1).ToString());
                place.nameDisplay = Label("PlaceName" + (i + 1), row.transform, -2, 0, "");
                place.timeDisplay = Label("PlaceTime" + (i + 1), row.transform, 3, 0, "");
                place.playerColor = new Color(1, 0.8f, 0);
                results.places[i] = place;
            }
            // SwapTimes targets the overlay, not UIControl; the race-again and back buttons target
            // ui, and the back button's text is empty, with its "menu" label a separate object
            // below it.
            Btn("SwapTimes", go.transform, 6, 3, results, "SwapTimesAction", "Swap");
            results.raceAgainLabel = Btn("RaceAgain", go.transform, 4, -3.5f, ui, "RaceAgainAction", "race again").GetComponent<TextMesh>();
            results.backButton = Btn("ResultsBack", go.transform, -4, -3.5f, ui, "BackToMenuAction", "").gameObject;
            results.backLabel = Label("ResultsBackLabel", go.transform, -4, -4.2f, "menu").gameObject;
            go.SetActive(false);
            return results;
        }

        /// <summary>The pedals and the steering slider, which take several fingers at once.</summary>
        static void Pedals(UIControl ui, Camera cam)
        {
            // All five pedal and gear buttons float on the right; the tilt-handbrake spot is a
            // bare transform at the left.
            var go = Obj("Controls", ui.transform, 0, 0);
            var buttons = go.AddComponent<MobileControllerButtons>();
            buttons.throttleButton = Pedal("Throttle", go.transform, 7, -3.5f, UIFloatingElement.UIFloatSide.Right);
            buttons.brakeButton = Pedal("Brake", go.transform, 4.5f, -3.5f, UIFloatingElement.UIFloatSide.Right);
            buttons.handbrakeButton = Pedal("Handbrake", go.transform, 4.5f, -1.5f, UIFloatingElement.UIFloatSide.Right);
            buttons.gearUpButton = Pedal("GearUp", go.transform, 7, -1.5f, UIFloatingElement.UIFloatSide.Right);
            buttons.gearDownButton = Pedal("GearDown", go.transform, 7, 0, UIFloatingElement.UIFloatSide.Right);
            buttons.tiltHandbrakeSpot = Obj("TiltHandbrakeSpot", go.transform, -6, -3.5f).transform;

            // startX and endX are -2 and 2, a 4-unit span inside the 4.4-wide slider area.
            var area = Obj("SteeringSlider", go.transform, -5, -3.5f);
            Box(area, 4.4f, 2.4f);
            Float(area, UIFloatingElement.UIFloatSide.Left);
            var slider = area.AddComponent<SteeringSlider>();
            slider.startX = -2;
            slider.endX = 2;
            slider.mainCam = cam;
            slider.indicator = Obj("SliderKnob", area.transform, 0, 0, -0.1f).transform;
            slider.wheel = Obj("SteeringWheel", area.transform, 0, 1.2f, -0.1f).transform;
            buttons.steeringSlider = slider;
            // SetSteeringPos reads the throttle pedal's BoxCollider, so the throttle button must
            // exist first, as it does above.
            area.AddComponent<SetSteeringPos>().throttleCol = buttons.throttleButton.GetComponent<BoxCollider>();
        }

        /// <summary>Kept at its distance from one side of the screen; the UI camera shows 5 units
        /// above and below its centre.</summary>
        static void Float(GameObject go, UIFloatingElement.UIFloatSide side)
        {
            var floating = go.AddComponent<UIFloatingElement>();
            floating.side = side;
            floating.halfScreenHeight = 5;
        }

        /// <summary>
        /// Each pedal sits at z -0.2 with a 2 × 1.6 box and a BoolButton, and shows its own name as
        /// text, so the name passed in is also what the player reads.
        /// </summary>
        static BoolButton Pedal(string name, Transform parent, float x, float y, UIFloatingElement.UIFloatSide side)
        {
            var go = Obj(name, parent, x, y, -0.2f);
            Box(go, 2f, 1.6f);
            go.AddComponent<TextMesh>().text = name;
            Float(go, side);
            return go.AddComponent<BoolButton>();
        }

        /// <summary>
        /// Builds the in-race hints and returns them hidden. Labels that must keep to a screen edge
        /// get Float: the tilt and steering labels to the left, the tilt-handbrake text to the
        /// right. The Brake label starts inactive and is handed to the swipe hint's
        /// SetSteeringHelpPos.
        /// </summary>
        static GameObject IngameHelp(Transform parent)
        {
            var go = Obj("IngameHelp", parent, 0, 0, -0.5f);
            var help = go.AddComponent<IngameHelp>();
            help.steerTilt = Label("HelpTilt", go.transform, -5, 0, "Tilt the phone to steer").gameObject;
            Float(help.steerTilt, UIFloatingElement.UIFloatSide.Left);
            help.steerTilt.AddComponent<SetPosHelpTilt>();
            help.steerTiltBG = Obj("HelpTiltBackground", go.transform, -5, 0);
            help.steerSwipe = Label("HelpSwipe", go.transform, -5, -1, "Slide here to steer").gameObject;
            var brakeLeft = Label("HelpBrakeLeft", go.transform, -5, -2, "Brake").gameObject;
            brakeLeft.SetActive(false);
            help.steerSwipe.AddComponent<SetSteeringHelpPos>().brakeLeft = brakeLeft;
            help.swipeHandbrakeObject = Obj("HelpSwipeHandbrake", go.transform, 4.5f, -1.5f);
            help.swipeHandbrakeText = Label("HelpSwipeHandbrakeText", go.transform, 4.5f, -0.8f, "Handbrake").gameObject;
            help.tiltHandbrakeObject = Obj("HelpTiltHandbrake", go.transform, -6, -3.5f);
            help.tiltHandbrakeText = Label("HelpTiltHandbrakeText", go.transform, -6, -2.8f, "Handbrake").gameObject;
            Float(help.tiltHandbrakeText, UIFloatingElement.UIFloatSide.Right);
            help.tiltHandbrakeText.AddComponent<UIHelpBrake>();
            help.steerLable = Label("HelpSteerLabel", go.transform, -5, 1, "Steering").gameObject;
            Float(help.steerLable, UIFloatingElement.UIFloatSide.Left);
            help.steerLable.AddComponent<SetPosHelpSteeringLabel>();
            go.SetActive(false);
            return go;
        }

        /// <summary>The first race's help steps; a tap on the underlay closes the one shown.</summary>
        static HelpController HelpSteps(UIControl ui)
        {
            // Each step object starts hidden, as does the 18 × 10 underlay at z 0.5 relative to
            // the steps; Ratio43Rescale is given a 0.9 scale vector.
            var go = Obj("HelpSteps", ui.transform, 0, 0, -2);
            go.AddComponent<Ratio43Rescale>().vec = new Vector3(0.9f, 0.9f, 1);
            var help = go.AddComponent<HelpController>();
            help.uiControl = ui;
            help.underlay = Obj("HelpUnderlay", go.transform, 0, 0, 0.5f);
            Box(help.underlay, 18, 10);
            help.underlay.AddComponent<HelpClick>().helpController = help;
            help.underlay.SetActive(false);

            help.helpPedalsObj = Obj("HelpPedals", go.transform, 0, 0);
            Label("HelpPedalsText", help.helpPedalsObj.transform, 0, 1, "Hold GAS to speed up and BRAKE to slow down");
            help.helpPedals = Obj("PedalsHint", help.helpPedalsObj.transform, 5.5f, -3.5f).AddComponent<HelpPedals>();
            help.helpPedalsObj.SetActive(false);

            help.helpSteeringObj = Obj("HelpSteering", go.transform, 0, 0);
            help.helpSteering = Obj("TiltHint", help.helpSteeringObj.transform, 0, -1).AddComponent<HelpSteering>();
            help.helpSteering.label = Label("HelpSteeringText", help.helpSteeringObj.transform, 0, 1, "Tilt the phone to turn the car");
            // The swipe hint is a child of the steering step and is hidden on its own, so it stays
            // off even when that step is shown.
            help.helpSteering.swipeTut = Label("SwipeHint", help.helpSteeringObj.transform, -5, -2, "<  swipe  >").gameObject;
            help.helpSteering.swipeTut.SetActive(false);
            help.helpSteeringObj.SetActive(false);

            help.helpResetObj = Obj("HelpReset", go.transform, 0, 0);
            help.helpResetObj.AddComponent<HelpReset43>();
            Label("HelpResetText", help.helpResetObj.transform, 0, 1, "Off the track? Tap Reset to get back on it");
            help.helpResetObj.SetActive(false);
            return help;
        }
    }
}
