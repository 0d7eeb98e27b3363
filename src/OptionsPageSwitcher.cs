/*
 * Switches between the sound and controls tabs. The selected tab gets the highlight label color,
 * the checked box material and its page shown, while the other tab gets a black label, an
 * unchecked box and its page hidden. The controls page is shown first.
 */
using UnityEngine;

public class OptionsPageSwitcher : MonoBehaviour {
    public Material checkboxOnMat;
    public Material checkboxOffMat;

    private Color selectedTextColor;

    void Awake() {
        // The sound label's color in the scene is taken as the highlight color, so it must be read
        // before either switch method recolors that label.
        selectedTextColor = soundPageLabel.color;
        SwitchToControlsPage();
    }

    public TextMesh soundPageLabel;
    public Renderer soundPageCheckbox;
    public GameObject soundPage;

    void SwitchToSoundPage() {
        soundPageLabel.color = selectedTextColor;
        soundPageCheckbox.material = checkboxOnMat;
        soundPage.SetActive(true);

        controlsPageLabel.color = Color.black;
        controlsPageCheckbox.material = checkboxOffMat;
        controlsPage.SetActive(false);
    }


    public TextMesh controlsPageLabel;
    public Renderer controlsPageCheckbox;
    public GameObject controlsPage;

    void SwitchToControlsPage() {
        controlsPageLabel.color = selectedTextColor;
        controlsPageCheckbox.material = checkboxOnMat;
        controlsPage.SetActive(true);

        soundPageLabel.color = Color.black;
        soundPageCheckbox.material = checkboxOffMat;
        soundPage.SetActive(false);
    }
}
