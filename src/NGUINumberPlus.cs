/*
 * Counts a UILabel up from zero toward a target, 1000 per frame, shown with group separators.
 * StartNumberPlus arms the fields that Update reads. Reaching the target, or calling
 * NumberPlusEventStop, ends in AddNumberEventEnd, which writes the final value, calls the callback
 * once and destroys the component.
 */
using UnityEngine;

public class NGUINumberPlus : MonoBehaviour {
    private System.Action numberEventCallBack;

    private UILabel numberShowLabel;
    private int maxAddNumber;
    private int addNumber;
    private bool isNumberEventPlaying;

    public void NumberPlusEventStop()
    {
        AddNumberEventEnd();
    }

    public void StartNumberPlus(ref UILabel addNumberShowLabel, int maxNumber, System.Action callBack)
    {
        // A start during a running count is ignored, callback included.
        if (isNumberEventPlaying)
            return;

        this.addNumber = 0;
        this.maxAddNumber = maxNumber;
        this.numberShowLabel = addNumberShowLabel;

        if (callBack != null)
            this.numberEventCallBack = callBack;

        isNumberEventPlaying = true;
    }

    private void Update()
    {
        if (isNumberEventPlaying)
        {
            int Speed = 1000;

            addNumber += Speed;
            // With a maximum of 2500 the label reads 1,000, 2,000, then 2,500, ending on the third
            // frame.
            addNumber = addNumber >= maxAddNumber ? maxAddNumber : addNumber;

            numberShowLabel.text = string.Format("{0:#,###}", addNumber);
            
            if (addNumber >= maxAddNumber)
                AddNumberEventEnd();
        }
    }

    private void AddNumberEventEnd()
    {
        isNumberEventPlaying = false;
        
        if (maxAddNumber > 0 && numberShowLabel != null)
            numberShowLabel.text = string.Format("{0:#,###}", maxAddNumber);

        if (numberEventCallBack != null)
        {
            numberEventCallBack();
            numberEventCallBack = null;
        }

        Destroy(this);
    }
}
