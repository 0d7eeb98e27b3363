/*
 * Shows a consent notice once, and afterwards closes itself when a nonzero PlayerPrefs marker is
 * found. Show checks for connectivity, downloads the policy text, and falls back to a bundled
 * TextAsset with an error line if offline or the download fails. ParseData splits the text into
 * one paragraph object per blank-line block, and Update keeps a sliding window of active
 * paragraphs, shifting the content position as the window moves. Close raises onClosed, records
 * the marker, rescues the EventSystem and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MIVEFEN.Other.Info
{
    public class PrivacyPolicy : MonoBehaviour
    {
        [Header("Privacy policy plugin By T-Bull")]
        [Space(30)]
        [Header("Version 1.2.2")]
        public bool persistent;
	
        private bool doneGenerating = false;
	
        //GUI
        public Text initialTextObject;
        public Text errorTextObject;
        public Button startButton;
    	
        public Scrollbar progressBar;
	
        public RectTransform contentRect;
    	
        public StoppableScroll stoppableScroll;
        public GameObject paragraphPrefab;
    	
        float sumHeight = 0;

        public GameObject eventSystem;

        public Scrollbar scroll;
    	
        string textWelcome = "We use device identifiers to personalise content and ads, to provide social media features and to analyse our traffic. We also share such identifiers and other information from your device with our social media, advertising and analytics  partners. <color=blue>See details.</color>";
        
        string textErrorConnection = "No internet connection.";
        string textErrorUnexpected = "Unexpected error occurred.";
    	
        public Vector2 scrollRectSize;
        public Vector2 scrollrectPosition;
        float tempValue;
    	
        RectTransform[] paragraphsObjs;
    	
        public float[] sizes;
    	
        public int currentMin = 0;
        public int currentMax = 0;
    	
        public TextAsset dictionaryTextFile;
	
        string url = "http://marketing.example/privacy_policy.txt";
        string playerPrefsMarker = "smigielko";

        void Awake() {

            if(persistent) {

                DontDestroyOnLoad(gameObject);
            }

            // Once the marker is stored, the object closes during Awake without showing anything.
            if(CheckPrefs() == true) {

                Close();
            }
        }	
    	
        public static event Action<bool> onClosed;

        public void Close() {

            if (onClosed != null) {

                onClosed(true);
            }

            SetPrefs();
			
            // An EventSystem found among the children is detached to the scene root so it survives
            // the Destroy that follows.
            if (eventSystem == null) {

                var eventSystem = transform.GetComponentInChildren<UnityEngine.EventSystems.EventSystem>();

                if (eventSystem != null) {

                    this.eventSystem = eventSystem.gameObject;
                }

            }

            if (eventSystem != null) {

                eventSystem.transform.SetParent(null);
            }
			
            Destroy(gameObject);
        }
	
	
        public static event Action<bool> onShow;
	
        public void Show() {
	
            if (onShow != null) {
                onShow(true);
            }
	
            if(CheckPrefs() == true) {
		
                Close();

                return;
            }
					
            startButton.gameObject.SetActive(false);
							
            // The connectivity check comes before the download; when it fails, the bundled text is
            // shown with the error message instead.
            StartCoroutine(CheckConnection( connection => {
		
                if (connection == true) {
					
                    DownloadData();
                }
                else {
                    errorTextObject.gameObject.SetActive(true);
                    initialTextObject.gameObject.SetActive(false);
					
                    ParseData(dictionaryTextFile.text);						
					
                    scroll.gameObject.SetActive(true);
                }
            }));
        }
	
        private bool CheckPrefs() {
		
            // GetInt returns 0 for a missing key, so only a saved nonzero value counts as
            // accepted.
            if(PlayerPrefs.GetInt(playerPrefsMarker) != 0) {
			
                return true;
            }
            return false;
        }
	
        private void SetPrefs() {
		
            PlayerPrefs.SetInt(playerPrefsMarker, 1);
            PlayerPrefs.Save();
        }
		
        IEnumerator CheckConnection(Action<bool> callback) {
		
            var www = new WWW("http://google.com");
            yield return www;
            if (www.error != null) {
                callback(false);
            }
            else {
                callback(true);
            }
        }
	
        private void DownloadData() {
	
            StartCoroutine(Download( (data, error) => {				
		
                if(!error) {
					
                    ParseData(data);
					
                    scroll.gameObject.SetActive(true);
                }
                else {
                    errorTextObject.gameObject.SetActive(true);
                    initialTextObject.gameObject.SetActive(false);	
					
                    ParseData(dictionaryTextFile.text);						
					
                    scroll.gameObject.SetActive(true);
                }
            }));
        }
	
        /// <summary>
        /// Updates the progress bar each frame until the request finishes, then reports either the
        /// error text with true or the body with false.
        /// </summary>
        IEnumerator Download(Action<string, bool> callback) {
		
            var www = new WWW(url);
			
            progressBar.gameObject.SetActive(true);
			
            startButton.gameObject.SetActive(false);
            initialTextObject.gameObject.SetActive(false);
			
            while (!www.isDone) {
                progressBar.size = Mathf.Clamp01(www.progress);
                yield return null;
            }
			
            progressBar.gameObject.SetActive(false);
			
            if (!string.IsNullOrEmpty(www.error)) {
                callback(www.error, true);
            }
            else {
                callback(www.text, false);
            }
            www.Dispose();
        }
	
        private void ParseData(string dataToParse) {
	
            // Only CRLF blank lines separate paragraphs; text using bare LF line ends becomes one
            // paragraph.
            string[] textContents = dataToParse.Split(new string[] {"\r\n\r\n"}, System.StringSplitOptions.None);
	
            paragraphsObjs = new RectTransform[textContents.Length];
            sizes = new float[textContents.Length];
	
            contentRect.gameObject.SetActive(true);
	
            for (int i = 0; i < textContents.Length; i++) {
		
                var paragraph = Instantiate(paragraphPrefab) as GameObject;
                var t = paragraph.GetComponent <Text>();
		
                t.text = textContents[i];
		
                paragraph.transform.SetParent(contentRect, false);
		
                // Forcing a canvas update makes the layout compute the paragraph's height before
                // sizeDelta.y is read.
                Canvas.ForceUpdateCanvases();
		
                paragraphsObjs[i] = paragraph.GetComponent<RectTransform>();
		
                sizes[i] = paragraph.GetComponent<RectTransform>().sizeDelta.y;
		
                sumHeight += sizes[i];
            }

            Canvas.ForceUpdateCanvases();

            Vector2 pos = contentRect.anchoredPosition;
            // Moves the content down by half its own height after building it.
            pos.y -= contentRect.sizeDelta.y / 2;
            contentRect.anchoredPosition = pos;
	
            doneGenerating = true;
        }
    	
        void Update() {
            if (doneGenerating == false) {
                return;
            }
    	
            scrollRectSize = contentRect.sizeDelta;
            scrollrectPosition = contentRect.anchoredPosition;

		
            tempValue = -(scrollRectSize.y/2);
            // When scrolled past the top half and paragraphs remain, the next paragraph is shown
            // and the oldest hidden. The position drops by half of each height plus 20: heights
            // 100 and 60 give 50 + 20 + 30 = 100.
            if (scrollrectPosition.y >= scrollRectSize.y / 2 && (currentMax < (paragraphsObjs.Length-1))) {
	
                currentMax++;
                paragraphsObjs[currentMax].transform.gameObject.SetActive(true);
                paragraphsObjs[currentMin].transform.gameObject.SetActive(false);
	
                Canvas.ForceUpdateCanvases();
	
                Vector2 pos = contentRect.anchoredPosition;
                pos.y -= (sizes[currentMax]/2 + (20 + sizes[currentMin]/2));
                currentMin++;

                contentRect.anchoredPosition = pos;
		
                // Ends the current drag so the jump in position is not carried on by the finger's
                // motion.
                stoppableScroll.StopDrag();
            }
    		
            // Mirror case at the bottom edge: positions are floored before comparing, the earlier
            // paragraph is restored, and the content moves up by the same amount.
            if (Mathf.FloorToInt(scrollrectPosition.y) <= Mathf.FloorToInt(-(scrollRectSize.y/2)) && currentMin > 0) {
                currentMin--;
                paragraphsObjs[currentMax].transform.gameObject.SetActive(false);
                paragraphsObjs[currentMin].transform.gameObject.SetActive(true);
	
                Canvas.ForceUpdateCanvases();

                Vector2 pos = contentRect.anchoredPosition;
                pos.y += sizes[currentMax]/2 + (20 + sizes[currentMin]/2);
                currentMax--;
                contentRect.anchoredPosition = pos;

                stoppableScroll.StopDrag();
            }
        }
    }
}
