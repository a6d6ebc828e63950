/*
 * Picks one loading-screen caption at random when the object starts and puts it in captionText.
 * Each caption has the same 1 in 71 chance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadCaption : MonoBehaviour 
{
	public Text captionText;
	// ----------
	void Start () 
	{
		// The int overload of Random.Range excludes its upper bound, so the result is 0 to 70,
		// which matches the cases 0 to 70 exactly. To add a caption, raise 71 by one along with
		// the new case, or the new case can never be picked.
		int whichCaption = Random.Range (0, 71);
		switch (whichCaption)
		{
			// Case 0 is the plain loading text; it is no more likely than any other caption.
			case 0:
				captionText.text = "LOADING...";
				break;
			case 1:
				captionText.text = "IN COLOR";
				break;
			case 2:
				captionText.text = "PRESENTED IN DOUBLE VISION (WHERE DRUNK)";
				break;
			case 3:
				captionText.text = "PROUDLY MADE ON EARTH";
				break;
			case 4:
				captionText.text = "FROM THE MAKERS OF AKUTO: MAD WORLD";
				break;
			case 5:
				captionText.text = "THE GAME THAT PLAYS YOU BACK";
				break;
			case 6:
				captionText.text = "PAINSTAKINGLY CODED BEFORE A LIVE AUDIENCE";
				break;
			case 7:
				captionText.text = "BASED ON ACTUAL EVENTS";
				break;
			case 8:
				captionText.text = "COMING SOON TO AN ILLEGAL TORRENT";
				break;
			case 9:
				captionText.text = "A STERN WARNING OF THINGS TO COME";
				break;
			case 10:
				captionText.text = "NOT A SUBSTITUTE FOR HUMAN INTERACTION";
				break;
			case 11:
				captionText.text = "85% ENTERTAINMENT BY VOLUME";
				break;
			case 12:
				captionText.text = "FEDERAL LAW PROHIBITS CHANGING THE GAME";
				break;
			case 13:
				captionText.text = "FOR PROPER PLAYING, TAKE RED PILL NOW";
				break;
			case 14:
				captionText.text = "SCRATCH HERE TO UNLOCK DLC";
				break;
			case 15:
				captionText.text = "FUN FOR THE WHOLE FAMILY";
				break;
			case 16:
				captionText.text = "YETI'S CHOICE";
				break;
			case 17:
				captionText.text = "WHEN YOU WITNESS A DEATH, DRINK!";
				break;
			case 18:
				captionText.text = "SOON TO BE A MAJOR ESPORT";
				break;
			case 19:
				captionText.text = "WHERE NO PLAYER HAS GONE BEFORE";
				break;
			case 20:
				captionText.text = "A BY-PRODUCT OF THE GAMES INDUSTRY";
				break;
			case 21:
				captionText.text = "VOTED 'BEST'";
				break;
			case 22:
				captionText.text = "BEATS A HARD KICK IN THE FACE";
				break;
			case 23:
				captionText.text = "SEE YOU ON SOME OTHER PLATFORM";
				break;
			case 24:
				captionText.text = "PLAY, RINSE, REPEAT";
				break;
			case 25:
				captionText.text = "THE PROUD RESULT OF PRISON LABOR";
				break;
			case 26:
				captionText.text = "THE BLOOD ON YOUR FACE IS NOT PART OF THE GAME";
				break;
			case 27:
				captionText.text = "IF YOU CAN READ THIS, THANK US!";
				break;
			case 28:
				captionText.text = "NOW AVAILABLE WITHOUT PRESCRIPTION";
				break;
			case 29:
				captionText.text = "THERE WILL BE A TEST";
				break;
			case 30:
				captionText.text = "MADE YOU LOOK!";
				break;
			case 31:
				captionText.text = "IF YOU DON'T PLAY IT, SOMEONE ELSE WILL";
				break;
			case 32:
				captionText.text = "THIS TIME, IT'S PERSONAL";
				break;
			case 33:
				captionText.text = "TWO SCOOPS OF PIXELS IN EVERY LEVEL";
				break;
			case 34:
				captionText.text = "NO REFUNDS";
				break;
			case 35:
				captionText.text = "#1 PLAYED GAME IN 3005";
				break;
			case 36:
				captionText.text = "THE ONE BRIGHT SPOT IN YOUR LIFE!";
				break;
			case 37:
				captionText.text = "WE ARE FOLLOWING YOU, BUT NOT ON TWITTER";
				break;
			case 38:
				captionText.text = "SOON TO BE A HIT VIDEO GAME";
				break;
			case 39:
				captionText.text = "NOT SURE IF NEW GAME OR JUST A CLONE OF A GAME WE PLAYED DRUNK";
				break;
			case 40:
				captionText.text = "ASK YOUR THERAPIST IF AKUTO IS RIGHT FOR YOU";
				break;
			case 41:
				captionText.text = "MADE FROM 100% RECYCLED PIXELS";
				break;
			case 42:
				captionText.text = "TELL YOUR PARENTS IT'S EDUCATIONAL";
				break;
			case 43:
				captionText.text = "PLAY IT OR DIE TRYING";
				break;
			case 44:
				captionText.text = "IF UNABLE TO SEE THIS MESSAGE, TURN ON AKUTO: MAD WORLD NOW";
				break;
			case 45:
				captionText.text = "#1 RATED VIDEO GAME IN UNIVERSE 90";
				break;
			case 46:
				captionText.text = "SAVE US";
				break;
			case 47:
				captionText.text = "PLEASE DO NOT READ THIS";
				break;
			case 48:
				captionText.text = "LICK SCREEN FOR 'SURPRISE'";
				break;
			case 49:
				captionText.text = "ENTERTAINMENT FOR GENIUSES";
				break;
			case 50:
				captionText.text = "MORE REALISTIC THAN OTHER VIDEO GAMES";
				break;
			case 51:
				captionText.text = "THIS SPACE IS FOR RENT";
				break;
			case 52:
				captionText.text = "PLAY HARDER";
				break;
			case 53:
				captionText.text = "IT SURE BEATS WORKING";
				break;
			case 54:
				captionText.text = "I LIKE THIS VIDEO GAME! DO YOU?";
				break;
			case 55:
				captionText.text = "A STEP BEYOND GOOD";
				break;
			case 56:
				captionText.text = "WAIT HALF AN HOUR AFTER MEAL BEFORE PLAYING";
				break;
			case 57:
				captionText.text = "CAN BE PLAYED WITHOUT FINISHING YOUR HOMEWORK";
				break;
			case 58:
				captionText.text = "SIT DOWN, YOU'RE IN THE GAME!";
				break;
			case 59:
				captionText.text = "MAY CONTAIN VIDEO GAME CRAP";
				break;
			case 60:
				captionText.text = "ALL COUPONS REDEEMABLE AT END OF PLAYING";
				break;
			case 61:
				captionText.text = "NOT TO BE TAKEN LIGHTLY";
				break;
			case 62:
				captionText.text = "HEY, DON'T HIT YOUR BROTHER";
				break;
			case 63:
				captionText.text = "CREATED BY A FRIEND WHOSE UNCLE WORKS FOR NINTENDO";
				break;
			case 64:
				captionText.text = "WE USE ONLY MILK-FED, FREE-RANGE DEVELOPERS";
				break;
			case 65:
				captionText.text = "THANKS FOR PLAYING, DAVE";
				break;
			case 66:
				captionText.text = "THE BEST VIDEO GAME YOU'RE PLAYING NOW";
				break;
			case 67:
				captionText.text = "RECOMMENDED BY PLAYERS EATING DORITOS";
				break;
			case 68:
				captionText.text = "PLAY AND LEARN";
				break;
			case 69:
				captionText.text = "VIDEO GAME FOR PEOPLE WHO PLAY VIDEO GAMES";
				break;
			case 70:
				captionText.text = "CODED WITH PRIDE IN A MINIMUM SECURITY FACILITY";
				break;
			// Reached only if the range above is widened past the last case, and then the caption
			// is blank.
			default:
				captionText.text = "";
				break;
		}
	}
	// ----------
}
