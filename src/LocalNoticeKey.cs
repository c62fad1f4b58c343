/*
 * Schedules device notifications from a table of notice rows. Init does nothing unless the Android
 * local-notice flag on GlobalManager is set. Otherwise it cancels through NoticeUtil and then
 * walks every row of LocalNoticeModle, scheduling four weekly occurrences for each weekday listed
 * in an open row. Each of those calls goes through NotificationMessage, which drops targets that
 * are not later than now and formats the target time into the string handed to
 * NoticeUtil.SendNotification.
 */
using UnityEngine;
using System;


public class LocalNoticeInfo
{

    public int type;
    /// <summary>
    /// ForeachTable schedules a row only when open equals 1.
    /// </summary>
    public int open;
    public string title;
    public string content;
    /// <summary>
    /// Parsed with Convert.ToDateTime, and only its hour, minute and second are used, as a time of
    /// day.
    /// </summary>
    public string startTime;
    /// <summary>
    /// CommonUtil.GetArrayByString turns this into ints that are compared with DayOfWeek, where
    /// Sunday is 0 and Saturday is 6.
    /// </summary>
    public string openData;



}
public class LocalNoticeModle : CollectionSingleton<LocalNoticeModle, LocalNoticeInfo, int>
{
    protected override int indexerFieldID
    {
        get
        {
           return  1;
        }
       
    }
}


public class LocalNotice : Singleton<LocalNotice> {
    /// <summary>
    /// 发送本地推送通知
    /// </summary>
    /// <param name="message"></param>
    /// <param name="hour"></param>
    public static void NotificationMessage(string message,int hour,bool isRepeatDay)
    {
       
        int year = System.DateTime.Now.Year;
        int month = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;

        // The DateTime constructor throws ArgumentOutOfRangeException unless hour is 0 to 23. If
        // that hour has already passed today, the other overload drops it.
        System.DateTime newDate = new DateTime(year, month, day, hour, 0, 0);
        NotificationMessage(message, newDate, isRepeatDay);
        
        
    }
    /// <summary>
    /// 发送本地推送通知
    /// </summary>
    /// <param name="message"></param>
    /// <param name="newDate"></param>
    public static void NotificationMessage(string message,DateTime newDate,bool isRepeatDay)
    {
        // A target at or before the current moment is skipped without any notice.
        if (newDate > DateTime.Now)
        {
            int year = newDate.Year;
            int month = newDate.Month;
            int day = newDate.Day;
            int hour = newDate.Hour;
            int minute = newDate.Minute;
            // Month and day are zero-padded but hour and minute are not, and seconds are lost.
            // Month 3, day 5 at 9:07 gives the year followed by 0305_9_7.
            NoticeUtil.SendNotification(1, year + (month < 10 ? "0" + month : string.Empty + month) + (day < 10 ? "0" + day : string.Empty + day) + "_" + hour + "_" + minute, string.Empty,
                   message, string.Empty, 1, 1
                   , 1, string.Empty, string.Empty, 1,
                   2, string.Empty);
        }
      
       
    }


    public void Init()
    {
        if (!GlobalManager.instance.M_LocalNoticeAndroidOpen)
        {
            return;
        }
        // The native CancelAll call is made before ForeachTable adds this run's schedules.
        CleanNotification();
        ForeachTable();

    }
    private void ForeachTable()
    {
        DateTime currDayT = Convert.ToDateTime(DateTime.Now.ToString("T"));
        // Seconds since midnight. For example, 14:30:15 gives 14*3600 + 30*60 + 15 = 52215.
        int currDayB = Convert.ToInt32(currDayT.Hour) * 3600 + Convert.ToInt32(currDayT.Minute) * 60 + Convert.ToInt32(currDayT.Second);

        foreach (int key in LocalNoticeModle.instance.keys)
        {
            if (LocalNoticeModle.instance[key].open == 1)
            {
                int[] openArray = CommonUtil.GetArrayByString(LocalNoticeModle.instance[key].openData);

                for (int j = 0; j < openArray.Length; j++)
                {
                    // Days from today to the listed weekday. On a Wednesday (3), a value of 5
                    // gives 2 and a value of 1 gives -2.
                    int n = openArray[j] - (int)System.DateTime.Now.DayOfWeek;
                    DateTime toDayT = Convert.ToDateTime(LocalNoticeModle.instance[key].startTime);

                    int toDayB = Convert.ToInt32(toDayT.Hour) * 3600 + Convert.ToInt32(toDayT.Minute) * 60 + Convert.ToInt32(toDayT.Second);


                    // Today's date at the row's start time, found by adding the signed difference
                    // in seconds to now.
                    DateTime toDayDataTime = DateTime.Now.AddSeconds(toDayB - currDayB); ;

                    //如果本周的推送时间还未到，则在本周推送
                    if (n > 0 || (n == 0 && (toDayB - currDayB) > 0))
                    {

                        LocalNotice.NotificationMessage(LocalNoticeModle.instance[key].content, toDayDataTime.AddDays(n), false);

                    }
                    //否则设置高28天为推送时间
                    else
                    {

                        // With n = -2, the four calls land 26, 5, 12 and 19 days ahead, which is
                        // still one a week. With n = 2, they land 2, 9, 16 and 23 days ahead.
                        LocalNotice.NotificationMessage(LocalNoticeModle.instance[key].content, toDayDataTime.AddDays( n + 28), false);

                    }
                    //高7天
                    LocalNotice.NotificationMessage(LocalNoticeModle.instance[key].content, toDayDataTime.AddDays(n + 7), false);
                    //高14天
                    LocalNotice.NotificationMessage(LocalNoticeModle.instance[key].content, toDayDataTime.AddDays(n + 14), false);
                    //高21天
                    LocalNotice.NotificationMessage(LocalNoticeModle.instance[key].content, toDayDataTime.AddDays(n + 21), false);

                }
            }

        }
    }

    private void CleanNotification()
    {
        NoticeUtil.CancelNotification();

    }
  




}
