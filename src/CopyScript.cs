/*
 * Holds the player-facing text for the feedback mail, sharing by email, Twitter and Facebook,
 * hi-score popups and the no-connection message. The private constructor fills it all once, and
 * read-only getters expose it. Most texts come in an iOS form and an Android form. The Android
 * forms build in a store link chosen from the AppController market when the constructor runs.
 * Fields containing {0} or {1} are format templates to be filled with string.Format.
 */
using DallaVo;
using System;
using UnityEngine;

sealed public class CopyScript : SingletonBase<CopyScript>
{
	/// <summary>
	/// Each field is a struct, so the getters hand out copies; changing a returned copy leaves
	/// these stored values unchanged.
	/// </summary>
	private Feedback feedback;
	private ShareEmail email;
	private ShareTwitter twitter;
	private ShareFacebook facebook;
	private Review review;
	private Internet internet;
	private Hiscore hiscore;
	
	/// <summary>
	/// Support mail template; the iOS subject has two format slots and the Android subject has one.
	/// </summary>
	public struct Feedback
	{
		public string mailAddress;
		public string subject;
		public string body;
		
		public string androidSubject;
		public string androidBody;
	}
	
	/// <summary>
	/// Mail inviting a friend; the constructor leaves mailAddress empty, so no recipient is preset.
	/// </summary>
	public struct ShareEmail
	{
		public string mailAddress;
		public string subject;
		public string body;
		
		public string androidSubject;
		public string androidBody;
	}
	
	/// <summary>
	/// Status templates for each share context (menu, hi-score, hi-damage, mission), each in an iOS
	/// and an Android form, plus the messages shown when tweeting cannot go ahead.
	/// </summary>
	public struct ShareTwitter
	{	
		public string URL;
		
		public string tweetSheetUnsupportedTitle;
		public string tweetSheetUnsupportedBody;
		
		public string notLoggedInTitle;
		public string notLoggedInBody;
		
		public string androidMenuStatus;
		public string menuStatus;
		public string menuImageLink;
		
		public string androidHiScoreStatus;
		public string hiScoreStatus;
		public string hiScoreImageLink;
		
		public string androidHiDamageStatus;
		public string hiDamageStatus;
		public string hiDamageImageLink;
		
		public string androidMissionStatus;
		public string missionStatus;
	}
	
	/// <summary>
	/// Post text for each share context: titles with {0} take the value being shared, while the
	/// bodies are plain descriptions with no slots.
	/// </summary>
	public struct ShareFacebook
	{
		public string URL;
		
		public string gameLink;
		public string androidGameLink;
		
		public string menuImageLink;
		public string menuTitle;
		public string menuBody;
		
		public string androidMenuTitle;
		public string androidMenuBody;
		
		public string hiScoreImageLink;
		public string hiScoreTitle;
		public string hiScoreBody;
		
		public string androidHiScoreBody;
		
		public string hiDamageImageLink;
		public string hiDamageTitle;
		public string hiDamageBody;
		
		public string androidHiDamageBody;
		
		public string missionTitle;
		public string missionStatus;
		public string androidMissionStatus;
	}
	
	/// <summary>
	/// Popup wording; the run of four newlines separates the congratulation line from the share
	/// question.
	/// </summary>
	public struct Hiscore
	{
		public string popupScoreDescription;
		public string popupDamageDescription;
	}
	
	/// <summary>
	/// Title and body of the message shown without an internet connection.
	/// </summary>
	public struct Internet
	{
		public string cannotConnect_Title;
		public string cannotConnect_Body;
	}
	
	/// <summary>
	/// Wording for the review prompt.
	/// </summary>
	public struct Review
	{
		public string title;
		public string message;
		public string yes;
		public string no;
	}
	

	/// <summary>
	/// AppController.Instance.GetMarket is read several times here, so AppController must be usable
	/// whenever this singleton is built; the market seen at that moment stays fixed in every
	/// Android string.
	/// </summary>
	CopyScript ()
	{
        //Feedback
        feedback = new Feedback();
        // Creating a struct with new zero-initialises it, so each string field stays null until it
        // is assigned below.
        email = new ShareEmail();
        twitter = new ShareTwitter();
        facebook = new ShareFacebook();
        review = new Review();
		internet = new Internet();
		hiscore = new Hiscore();

        feedback.mailAddress = "support2@studio.example";
        // Two format slots, {0} and {1}: string.Format throws FormatException if it is given fewer
        // than two arguments.
        feedback.subject = "Traffic Panic London Feedback (Version: {0} / {1})";
        // Each label ending in a colon and newline leaves space for the user to fill in their own
        // details.
        feedback.body = "Thanks for playing! We'd love to hear your comments.\n\n" +
                        "If there's a problem, we're really sorry, but please let us know by filling out the details below " +
                        "and we'll try our best to fix it!\n\n" +
                        "Device: \n" +
                        "Generation: \n" +
                        "iOS Version: \n\n" +
                        "Please describe the issue in as much detail as you can: \n\n\n\n" +

                        "Thanks very much for your help!\n" +
                        "DallaVo";

        // The Android subject has only the {0} slot, so one argument is enough.
        feedback.androidSubject = "Traffic Panic London Feedback (Version: {0})";
        feedback.androidBody = "Thanks for playing! We'd love to hear your comments.\n\n" +
                        "If there's a problem, we're really sorry, but please let us know by filling out the details below " +
                        "and we'll try our best to fix it!\n\n" +
                        "Device: \n" +
                        "OS Version: \n\n" +
                        "Please describe the issue in as much detail as you can: \n\n\n\n" +

                        "Thanks very much for your help!\n" +
                        "DallaVo";

        //Email Friend
        email.mailAddress = string.Empty;
        // The iOS subject and body; the Android pair is set below.
        email.subject = "Play Traffic Panic London for iPhone/iPad!";
        email.body = "Control traffic or cause panic!\n\n" +
						"Traffic Panic London brings you even more decision-making destruction. " +
						"Will you save the traffic or cause massive collisions across London?\n\n" + 

						"Available now on iPhone and iPad:\n\n" + 
						"http://www.bit.ly/TPLDN \n\n" +

						"Like - http://www.facebook.com/trafficpanic\n" +
						"Follow - http://www.twitter.com/dallavo\n";
			
		email.androidSubject = "Play Traffic Panic London for Android";
        // The store link is chosen by market: the Google market gets one link and every other
        // market gets the other.
        email.androidBody =  "Control traffic or cause panic!\n\n" +
							"Traffic Panic London brings you even more decision-making destruction. " +
							"Will you save the traffic or cause massive collisions across London?\n\n" + 
							
							"Available now on all Android devices:\n\n" + 
							(AppController.Instance.GetMarket == AppController.Market.Google ? "http://bit.ly/TPLDNa \n\n" : "bit.ly/TPLDNz \n\n") +
							
							"Like - http://www.facebook.com/trafficpanic\n" +
							"Follow - http://www.twitter.com/dallavo\n";

        //Share on Twitter
        twitter.URL = "http://twitter.com/#!/dallavo";

        // Title and body for when the system tweet sheet is not supported.
        twitter.tweetSheetUnsupportedTitle = "Update required";
        twitter.tweetSheetUnsupportedBody = "Please update your iOS to 5.0 or above to tweet.";

        // Title and body for when no Twitter account is signed in on the device.
        twitter.notLoggedInTitle = "Sign-in Required";
        twitter.notLoggedInBody = "Please sign-in to a Twitter account in the Settings app to access this feature.";
		
		// Uses the same market check as the email body; it is evaluated once here, so a later
		// change of market does not show up.
		twitter.androidMenuStatus = "I'm causing utter carnage in the explosive Android game #TrafficPanicLondon! Get it here - " + 
									(AppController.Instance.GetMarket == AppController.Market.Google ? "http://bit.ly/TPLDNa" : "bit.ly/TPLDNz");
		
		twitter.menuStatus = "I'm causing utter carnage in the explosive iPhone/iPad game #TrafficPanicLondon! Get it here - http://bit.ly/TPLDN";
        twitter.menuImageLink = "http://scores.studio.example/images/trafficpaniclondon/tp4_icon_75.png";
		
		// {0} takes the score; the link after it depends on the market.
		twitter.androidHiScoreStatus = "I scored {0} in #TrafficPanicLondon! Play now on Android - " +
									   (AppController.Instance.GetMarket == AppController.Market.Google ? "http://bit.ly/TPLDNa" : "bit.ly/TPLDNz");
		
		// The iOS form uses a single fixed link, with no market check.
		twitter.hiScoreStatus = "I scored {0} in #TrafficPanicLondon! Play now on iPhone/iPad - http://bit.ly/TPLDN";
		twitter.hiScoreImageLink = "http://scores.studio.example/images/trafficpaniclondon/tp4_icon_75.png";
		
		// {0} sits directly before the currency code, so any number formatting has to be done by
		// the caller.
		twitter.androidHiDamageStatus = "I caused {0}GBP worth of damage in #TrafficPanicLondon! Play on Android - " +
										(AppController.Instance.GetMarket == AppController.Market.Google ? "http://bit.ly/TPLDNa" : "bit.ly/TPLDNz");
        twitter.hiDamageStatus = "I caused {0}GBP worth of damage in #TrafficPanicLondon! Play on iPhone/iPad - http://bit.ly/TPLDN";
		twitter.hiDamageImageLink = "http://scores.studio.example/images/trafficpaniclondon/tp4_icon_75.png";
		
		// {0} is the mission name, which the template puts inside single quotes.
		twitter.androidMissionStatus = "I completed the '{0}' mission in #TrafficPanicLondon. Play now on Android for free - " +
										(AppController.Instance.GetMarket == AppController.Market.Google ? "http://bit.ly/TPLDNa" : "bit.ly/TPLDNz");
		
		twitter.missionStatus = "I completed the '{0}' mission in #TrafficPanicLondon. Play now on iPhone/iPad for free - http://bit.ly/TPLDN";

        //Share on Facebook
        facebook.URL = "http://www.facebook.com/trafficpanic";

        // The iOS game link is fixed, and the Android one depends on the market.
        facebook.gameLink = "http://bit.ly/TPLDN";
		facebook.androidGameLink = (AppController.Instance.GetMarket == AppController.Market.Google ? "http://bit.ly/TPLDNa" : "bit.ly/TPLDNz");
		
        // Every image link field in this class holds the same icon address.
        facebook.menuImageLink = "http://scores.studio.example/images/trafficpaniclondon/tp4_icon_75.png";
        facebook.menuTitle = "I'm addicted to Traffic Panic London for iPhone/iPad";
		facebook.menuBody = "Traffic Panic London brings you even more decision-making destruction! " +
                            "Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! " +
							"Available now for iPhone and iPad.";
		
		facebook.androidMenuTitle = "I'm addicted to Traffic Panic London for Android";
		facebook.androidMenuBody = "Traffic Panic London brings you even more decision-making destruction! " +
                            "Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! " +
							"Available now for Android.";
		
        facebook.hiScoreImageLink = "http://scores.studio.example/images/trafficpaniclondon/tp4_icon_75.png";
        // Only the titles take {0}; the bodies that go with them can be used as they are.
        facebook.hiScoreTitle = "I scored {0} in Traffic Panic London!";
		facebook.hiScoreBody = "Traffic Panic London brings you even more decision-making destruction! " +
                            "Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! " +
							"Available now for iPhone and iPad.";
		
		// The Android bodies differ from the iOS ones only in the platform named at the end.
		facebook.androidHiScoreBody = "Traffic Panic London brings you even more decision-making destruction! " +
                            "Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! " +
							"Available now for Android.";
		
		facebook.hiDamageImageLink = "http://scores.studio.example/images/trafficpaniclondon/tp4_icon_75.png";
        facebook.hiDamageTitle = "I caused {0}GBP worth of damage in Traffic Panic London!";
		facebook.hiDamageBody = "Traffic Panic London brings you even more decision-making destruction! " +
                            "Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! " +
							"Available now for iPhone and iPad.";
		
		facebook.androidHiDamageBody = "Traffic Panic London brings you even more decision-making destruction! " +
                            "Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! " +
							"Available now for Android.";
		
		// {0} takes the mission name; here missionStatus is a plain body text, unlike the Twitter
		// field of the same name, which is a template.
		facebook.missionTitle = "I just completed the {0} Mission in Traffic Panic London!";
		facebook.missionStatus = "Traffic Panic London brings you even more decision-making destruction! " +
							"Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! " +
							"Available now for iPhone and iPad.";
		
		facebook.androidMissionStatus = "Traffic Panic London brings you even more decision-making destruction! " +
							"Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! " +
							"Available now for Android.";
		
		internet.cannotConnect_Title = "No Connection";
		internet.cannotConnect_Body = " Please connect to the internet to enable this feature.";
		
		// The score or damage value itself is not inserted into this text, which has no format
		// slot.
		hiscore.popupScoreDescription = "Congratulations! You managed the traffic brilliantly, earning a new hi-score of:\n\n\n\nShare this amazing score?";
		hiscore.popupDamageDescription = "Nice! You caused utter carnage, earning a new damage hi-score of:\n\n\n\nShare this amazing score?";
	}
	
    /// <summary>
    /// Returns a copy of the stored struct.
    /// </summary>
    public Feedback GetFeedback
    {
		get {return feedback;}	
	}
		
    public ShareEmail GetEmail
    {
		get{return email;}
	}

    public ShareTwitter GetTwitter
    {
		get {return twitter;}
	}

    public ShareFacebook GetFacebook
    {
		get {return facebook;}
	}
	
	/// <summary>
	/// Returns a copy of the no-connection text pair.
	/// </summary>
	public Internet GetInternet
	{
		get {return internet;}
	}
	
	/// <summary>
	/// Returns a copy of the hi-score popup text.
	/// </summary>
	public Hiscore GetHiscore
	{
		get {return hiscore;}
	}
}
