/*
 * Schedules Android local notifications when the app pauses or quits, and cancels them on start
 * and resume, but only once tutoProgress is 999 or more. On suspend, SetNotice simulates about
 * three days of friend visits and stores them with absolute times in friendHistTemp. It then
 * estimates when cookie income will pay for the next unbuilt facility, adds boost and one-week
 * comeback reminders, and saves user data. SendNotice numbers notifications with labelSeq, which
 * only ResetNotice sets back to zero, so ResetNotice must run before each SetNotice.
 */
using UnityEngine;
using Area730.Notifications;
using System.Collections.Generic;
using System;
using LitJson;

public class LocalNotificationManager : MonoBehaviour {
    /// <summary>
    /// These labels reach SendNotice only for its log line; they do not change the scheduled
    /// notification.
    /// </summary>
    private const string NOTICE_COMING_FRIEND = "comingfriend";
    private const string NOTICE_TEASET = "teaset";
    private const string NOTICE_MAXLOVE = "maxlove";
    private const string NOTICE_FACILITY_LOVE = "facilitylove";
	private const string NOTICE_BOOST = "boost";
	private const string NOTICE_COMEBACK = "comback";

	/// <summary>
	/// labelSeq is incremented before the check, so ids 1 to 99 are used and the 100th request
	/// onward is dropped.
	/// </summary>
	private const int maxNotification = 100;
	private int labelSeq = 0; 
	
    public NotificationBuilder builder;
    private bool NotifyExist = false;
    private UserData userData;

    void Awake()
    {
		
    }

    void Start()
    {
        userData = UserData.instance;
        ResetNotice();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnApplicationQuit()
    {
        // Cancelling first also resets labelSeq, so the new schedule reuses ids starting at 1.
        ResetNotice();
        SetNotice();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            ResetNotice();
            SetNotice();
        }
        else
        {
            // On resume all pending notifications are cancelled; new ones are scheduled only at
            // the next pause or quit.
            ResetNotice();
        }
    }

    void SetNotice()
    {
        if (userData.data.tutoProgress < 999) return;
        if (userData == null) return;
        int attendFlg = 0;
        int comingLoop = 0;
        int ScheduleSec = 0;
        
        // Recorded in whole seconds as given by TimeHelper.TickSec, the same unit as the visit
        // times below.
        userData.data.lastSuspendTime = TimeHelper.TickSec();
        List<ComeFriend> notisetBase = new List<ComeFriend>();
        int nextGComeSec = 0;
        int countTeaSet = userData.data.teaset;
        // Runs until a visit ends at or past 259200 s, which is three days. Each visit starts 300
        // to 21899 s after the previous one ends and lasts its friend's stayTime. For example, a
        // previous end of 1000, a gap of 500 and a stay of 600 give arrival 1500, departure 2100,
        // and the next gap counts from 2100.
        while (nextGComeSec < 259200)
        {
            // from now
            ComeFriend cf = new ComeFriend();
            cf.id = UnityEngine.Random.Range(1, 5);
            int comeSec = nextGComeSec + UnityEngine.Random.Range(300, 21900);
            // While comingEnemy is 1 or 2, the first visit starts immediately, with
            // comingEnemyKind as the friend.
            if (userData.data.comingEnemy == 1 || userData.data.comingEnemy == 2) { // comingEnemy == 0:非売り切れ期間, == 1:販売中, == 2:売り切れ後の陽気な汁, == 3:強制急襲friendDataあり, == 9:陽気な汁でなくそのまま出勤
                if (notisetBase.Count == 0)
                {
                    comeSec = 0;
                    cf.id = userData.data.comingEnemyKind;
                }
            }
            nextGComeSec = comeSec + FriendData.MasterByID(cf.id).stayTime;
            cf.nextComeSec = comeSec;
            cf.nextGoBackSec = nextGComeSec;

            // 紅茶判定
            if (countTeaSet > 0)
            {
                // Tea sets are given to the earliest visits in order, one each, until the count
                // runs out.
                cf.attendTeaSet = 1;
                countTeaSet--;
            }
            notisetBase.Add(cf);
            comingLoop++;
            if (comingLoop == 6) comingLoop = 5;
            
        }

        List<long[]> friendHistTemp  = new List<long[]>();
        foreach (ComeFriend cf in notisetBase)
        {
            if (cf.attendTeaSet == 1)     
                SendNotice(TextData.MasterByID(7).text, cf.nextComeSec, NOTICE_COMING_FRIEND, string.Empty);
            else
                SendNotice(TextData.MasterByID(6).text, cf.nextComeSec, NOTICE_COMING_FRIEND, "se_chime_s.mp3");
            long[] friendHist = new long[4];
            // Entries hold arrival, friend id, departure and the tea-set flag, with times as
            // absolute TickSec seconds. For a tea-set visit, departure is set equal to arrival.
            friendHist[0] = TimeHelper.TickSec() + cf.nextComeSec;
            friendHist[1] = cf.id;
            Debug.Log ("nextGComeSec:" + cf.nextComeSec);
            Debug.Log ("nextGoBackSec:" + cf.nextGoBackSec);
            friendHist[2] = TimeHelper.TickSec() + cf.nextGoBackSec;
            friendHist[3] = cf.attendTeaSet;
            if(cf.attendTeaSet == 1) friendHist[2] = friendHist[0];
            friendHistTemp.Add(friendHist);

            DateTime nowdt = new DateTime(TimeHelper.TickSec() * TimeSpan.TicksPerSecond);
            DateTime comedt = new DateTime(friendHist[0] * TimeSpan.TicksPerSecond);
            DateTime backdt = new DateTime(friendHist[2] * TimeSpan.TicksPerSecond);

            Debug.Log("HistoryTemp:" +comedt + " ### " + friendHist[1] + " ### " + backdt + " ### " + friendHist[3]);
            Debug.Log(cf.ToString());
        }
        userData.data.friendHistTemp = friendHistTemp.ToArray();

        decimal limitCookie = 0;
        int nextBuyNum = 0;
        // Picks the first of the 11 facilities, in id order, that is unbuilt and costs more than
        // the current cookie count. If none qualifies, limitCookie stays 0 and the facility notice
        // is skipped.
        for (int i = 0; i < 11; i++)
        {
            if (userData.data.facilitiesLevel[i] == 0){
                if (FacilityData.MasterByID(i + 1).price > userData.data.currentCookieCount)
                {
                    limitCookie = FacilityData.MasterByID(i + 1).price;
                    nextBuyNum = i + 1;
                    break;
                }
            }
        }
        decimal remainCookie = userData.data.currentCookieCount;
        double incomePerSec = userData.data.autoMakeSpeed * 0.03;
        bool nokori = false;
        bool noticeadd = false;

        // Steps minute by minute over 4320 minutes, which is three days. Minutes inside a visit
        // (integer minutes, both ends inclusive) add nothing; other minutes add 60 s of income.
        // Example: 100 cookies, income 1 per second, price 250 reach 160, 220, then 280 at minute
        // 2, so one notice is set 120 s ahead.
        for (int i = 0; i < 60 * 24 * 3; i++)
        {
            bool isFriendComing = false;
            foreach (ComeFriend cf in notisetBase)
            {
                if (i >= cf.nextComeSec/ 60 && i <= cf.nextGoBackSec / 60)
                {
                    isFriendComing = true;
                    break;
                }
            }
            if (isFriendComing){
                if (remainCookie <= 0) {
                    remainCookie = 0;
                }
            }
            else{
                remainCookie += (decimal)(incomePerSec * 60);
            }
            if (remainCookie > limitCookie && noticeadd == false && limitCookie > 0)
            {
                noticeadd = true;
                Debug.Log("**************** Facility Notice");
                SendNotice(TextData.MasterByID(9).text, i * 60, NOTICE_FACILITY_LOVE, string.Empty);
            }
        }
		
        Debug.Log("**************** ShareBoost");
        // Only a boost time still in the future is scheduled.
        long nextBoostSec = userData.data.boostAvailavleTime - TimeHelper.TickSec();
        Debug.Log("nextBoostSec:" + nextBoostSec);
        if (nextBoostSec > 0)
        {
			SendNotice(TextData.MasterByID(10).text, (int)nextBoostSec, NOTICE_BOOST, string.Empty);
        }

        Debug.Log("**************** Comback notice");
		SendNotice(TextData.MasterByID(11).text, (60 * 60 * 24 * 7), NOTICE_COMEBACK, string.Empty);
        NotifyExist = true;
        
        Debug.Log("################################### suspend currentCookie:" + userData.data.currentCookieCount);

        Debug.Log("################################### set local notif end");
        UserData.Save();
        Main.instance.resumeFlg = false;
    }

    void SendNotice(string text, int setsec, string label, string soundName)
	{
		labelSeq++;
		if (labelSeq < maxNotification) {
			int id = labelSeq;
			string title = TextData.MasterByID(65).text;
			TimeSpan repeatInterval = new TimeSpan (0, 0, 0);
			// setDelay takes milliseconds, so the seconds are scaled here.
			setsec *= 1000;
			builder = new Area730.Notifications.NotificationBuilder(id, title, text);
			builder.setAlertOnlyOnce(true).setDelay(setsec)
				.setSmallIcon("icon_512.png")
					.setSound(soundName)
					.setTicker(text);
			AndroidNotifications.scheduleNotification(builder.build());
		} else {
			return;
		}

        DateTime dt = new DateTime((TimeHelper.TickSec() +setsec) * TimeSpan.TicksPerSecond);
        Debug.Log("SendNotice " + text + ", " + setsec + "   " + dt + ", " + label);
    }

    void ResetNotice()
    {
        // Before the tutorial is complete, nothing is cancelled and labelSeq keeps its value.
        if (userData.data.tutoProgress < 999) return;
		AndroidNotifications.cancelAll ();
		labelSeq = 0;
        NotifyExist = false;
    }
    
}
