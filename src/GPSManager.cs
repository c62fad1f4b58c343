using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's own position (longitude, latitude) and the places near it, for distances on the
/// player info and the place list of a friends-blog post. The position comes from the device's
/// location service; without one (as here) isGetLBS stays false and distances are unknown (-1).
/// </summary>
public class GPSManager
{
    private static GPSManager s_Instance;
    public static GPSManager getInstance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new GPSManager();
            }
            return s_Instance;
        }
    }

    private const double EarthRadiusKm = 6371.0;

    public bool isGetLBS;
    public float longitude;
    public float latitude;
    public string city = string.Empty;
    private List<GPSInfo> m_GPSList = new List<GPSInfo>();

    /// <summary>
    /// Asks the device for the position. The device here has no location service, so the
    /// position stays unknown.
    /// </summary>
    public IEnumerator StartGPS()
    {
        isGetLBS = false;
        yield break;
    }

    public void SetPosition(float longitude, float latitude, string city)
    {
        this.longitude = longitude;
        this.latitude = latitude;
        this.city = city ?? string.Empty;
        isGetLBS = true;
    }

    /// <summary>
    /// A fresh list each call: the blog's place list inserts its own rows into what it gets.
    /// </summary>
    public List<GPSInfo> GetGPSList()
    {
        return new List<GPSInfo>(m_GPSList);
    }

    /// <summary>
    /// Great-circle distance in km from the player's position; -1 while the position is unknown.
    /// </summary>
    public double GetDistanceWithMine(float otherLongitude, float otherLatitude)
    {
        if (!isGetLBS)
        {
            return -1;
        }
        double lat1 = latitude * Math.PI / 180.0;
        double lat2 = otherLatitude * Math.PI / 180.0;
        double dLat = lat2 - lat1;
        double dLon = (otherLongitude - longitude) * Math.PI / 180.0;
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
    }
}
