/*
 * Data for one local notification: display texts, a tracking type, an optional dictionary id with
 * its flag, and the time it should fire. Both full constructors move the time out of night hours:
 * a time before 08:00 moves forward to the 08 hour, and a time at or after 23:00 moves forward
 * nine hours into the next morning. ToString builds a JSON-like string by plain concatenation, so
 * the texts are inserted as they are.
 */
using System;
using UnityEngine;

namespace zaltanix.localpushnotification {
    public class PendingNotification {
        public string title;
        public string subTitle;
        public string tickerText;
        public string trackingType;

        public int dictionaryId;
        
        public DateTime date;
        
        public bool isInDictionary;

        /// <summary>
        /// Schedules the notification _seconds from now, with dictionaryId 0 and isInDictionary
        /// false.
        /// </summary>
        public PendingNotification(string _title, string _subTitle, string _tickerText, string _trackingType, double _seconds)
            : this(_title, _subTitle, _tickerText, _trackingType, _seconds, 0, false) {
        }

        public PendingNotification(string _title, string _subTitle, string _tickerText, string _trackingType, double _seconds, int _dictionaryId, bool _isInDictionary) {
            title = _title;
            subTitle = _subTitle;
            tickerText = _tickerText;
            trackingType = _trackingType;

            // DateTime.Now is local time, so the night window is judged in the device's time zone.
            date = DateTime.Now.AddSeconds(_seconds);

            dictionaryId = _dictionaryId;
            isInDictionary = _isInDictionary;

            // Only the hour changes; the minutes stay. 03:25 gains 8-3 = 5 hours and becomes
            // 08:25. 23:40 gains 9 hours and becomes 08:40 the next day. The 22 hour is left
            // alone.
            if(date.Hour < 8) {
                date = date.AddHours(8-date.Hour);
            } else if(date.Hour > 22) {
                date = date.AddHours(9);
            }
            return;
        }

        public PendingNotification(string _title, string _subTitle, string _tickerText, string _trackingType, DateTime _date, int _dictionaryId, bool _isInDictionary) {
            title = _title;
            subTitle = _subTitle;
            tickerText = _tickerText;
            trackingType = _trackingType;

            date = _date;

            dictionaryId = _dictionaryId;
            isInDictionary = _isInDictionary;

            // The same adjustment as the relative constructor, applied to the given date. For
            // example, 06:00 becomes 08:00.
            if(date.Hour < 8) {
                date = date.AddHours(8-date.Hour);
            } else if(date.Hour > 22) {
                date = date.AddHours(9);
            }
            return;
        }

        /// <summary>
        /// trackingType and isInDictionary are not included. date is written in the current
        /// culture's default format.
        /// </summary>
        public override string ToString() {
            return "{\"title\":\"" + title + "\",\"subTitle\":\"" + subTitle + "\",\"tickerText\":\"" + tickerText + "\",\"date\":\"" + date.ToString() + "\",\"dictionaryId\":\"" + dictionaryId + "\"}";
        }
    }
}
