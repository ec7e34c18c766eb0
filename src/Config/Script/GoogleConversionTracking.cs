/*
 * Turns a game event into two conversion labels and, for gem purchases, a price string, then
 * reports it twice through ExportFunction.GoogleConversionTracking, once under each tracking ID.
 * The report is skipped entirely when Const.WITH_GOOGLECONVERSION is false. The method is static
 * and keeps no state between calls, so call order does not matter.
 */
using UnityEngine;

public class GoogleConversionTracking
{
    private const string TRACKING_ID = "YOUR_TRACKING_ID";
    private const string TRACKING_ID_NEW = "YOUR_TRACKING_ID_NEW";

    /// <summary>
    /// Any event without a case below still makes both calls, with empty labels, amount "0.00" and
    /// show_revenue false.
    /// </summary>
    public static void TrackAction(MATEvent mat_event)
    {
        if (Const.WITH_GOOGLECONVERSION == false)
            return;

        // These defaults hold for every case that does not override them; only the gem purchases
        // change amount.
        bool show_revenue = false;
        string value_sign = "";
        string amount = "0.00";
        string value_sign_new = "";
        switch (mat_event)
        {
            case MATEvent.FINISH_FIRST_GUIDE_STAGE:
                value_sign = "YOUR_LABEL_01";//01-New Registration
		        value_sign_new = "YOUR_LABEL_NEW_01"; //a01-New Registration
                break;
            case MATEvent.FINISH_ACADEMY_GUIDE_STAGE:
                value_sign = "YOUR_LABEL_02";//08-Academy Trigered
		        value_sign_new = "YOUR_LABEL_NEW_02"; //a02-Academy Trigered
                break;
            case MATEvent.FINISH_MILITARY_GUIDE_STAGE:
                value_sign = "YOUR_LABEL_03";//09-Military Trigered
		        value_sign_new = "YOUR_LABEL_NEW_03"; //a03-Military Trigered
                break;
            case MATEvent.BUY_10_GEMS:
                // Amount is sent as a literal string, not a number, so BUY_10_GEMS reports "0.99"
                // with show_revenue true.
                amount = "0.99";
                show_revenue = true;
                value_sign = "YOUR_LABEL_04";//10-$0.99
		        value_sign_new = "YOUR_LABEL_NEW_04"; //b01-$0.99
                break;
            case MATEvent.BUY_50_GEMS:
                amount = "4.99";
                show_revenue = true;
                value_sign = "YOUR_LABEL_05";//11-$4.99
		        value_sign_new = "YOUR_LABEL_NEW_05"; //b02-$4.99
                break;
            case MATEvent.BUY_100_GEMS:
                amount = "9.99";
                show_revenue = true;
                value_sign = "YOUR_LABEL_06";//12_$9.99
		        value_sign_new = "YOUR_LABEL_NEW_06"; //b03-$9.99
                break;
            case MATEvent.BUY_240_GEMS:
                amount = "19.99";
                show_revenue = true;
                value_sign = "YOUR_LABEL_07";//13_$19.99
		        value_sign_new = "YOUR_LABEL_NEW_07"; //b04-$19.99
                break;
            case MATEvent.BUY_665_GEMS:
                amount = "49.99";
                show_revenue = true;
                value_sign = "YOUR_LABEL_08";//14_$49.99
		        value_sign_new = "YOUR_LABEL_NEW_08"; //b05-$49.99
                break;
            case MATEvent.BUY_1600_GEMS:
                amount = "99.99";
                show_revenue = true;
                value_sign = "YOUR_LABEL_09";//15_$99.99
		        value_sign_new = "YOUR_LABEL_NEW_09"; //b06-$99.99
                break;
            case MATEvent.DAILY_FIRST_OPEN:
                value_sign = "YOUR_LABEL_10";//18_DAU
		        value_sign_new = "YOUR_LABEL_NEW_10"; //c01-DAU
                // Unlike the purchases, this case sets show_revenue true while amount stays
                // "0.00".
                show_revenue = true;
                break;
            // The castle events set only the two labels, so they report amount "0.00" with
            // show_revenue false.
            case MATEvent.CASTLE_6:
                value_sign = "YOUR_LABEL_11";
                value_sign_new = "YOUR_LABEL_NEW_11";
                break;
            case MATEvent.CASTLE_9:
                value_sign = "YOUR_LABEL_12";
                value_sign_new = "YOUR_LABEL_NEW_12";
                break;
            case MATEvent.CASTLE_14:
                value_sign = "YOUR_LABEL_13";
                value_sign_new = "YOUR_LABEL_NEW_13";
                break;
            case MATEvent.CASTLE_20:
                value_sign = "YOUR_LABEL_14";
                value_sign_new = "YOUR_LABEL_NEW_14";
                break;
        }
       
        // Both calls receive the same amount and show_revenue; they differ only in tracking ID and
        // label.
        ExportFunction.GoogleConversionTracking(TRACKING_ID, value_sign, amount, show_revenue);
        ExportFunction.GoogleConversionTracking(TRACKING_ID_NEW, value_sign_new, amount, show_revenue);

        // Logged after both calls, whether or not a case matched.
        Debug.Log("[Google Conversion Track]" + mat_event.ToString());
    }
}
