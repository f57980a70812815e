using System;

public class GasMeter 
{
	// Public access to let WarRobotsBlackboard manage its full serialization
	public Ptr<long> lastTimeEmpty;

	public int maxSize;
	public float rechargingSpeed;  //Seconds

	public GasMeter(Ptr<long> _lastTimeEmpty, int _maxSize, float _rechargingSpeed) 
	{
        lastTimeEmpty = _lastTimeEmpty;
		maxSize = _maxSize;
		rechargingSpeed = _rechargingSpeed;
	}

	private long Min(long a, long b)
	{ 
		return a < b ? a : b;
	}

	public int GetNumUnits() 
	{
		TimeSpan timeFromLastEmptying = DateTime.Now - new DateTime(lastTimeEmpty.Value);
		long pwrUnits = Min((long) ( timeFromLastEmptying.TotalSeconds / rechargingSpeed ), maxSize); //In total should be rechargingSpeed*maxSize to recharge fully
		return (int)pwrUnits;
	}

	public bool Consume(int _units = 1) 
	{
		if (GetNumUnits() <= 0)
		{
			return false;
		}

		int numUnits = GetNumUnits();
		DateTime newLastEmptyDate;

		//If we have a huge accumulated time (because gas meter is at its max), just substract the maximum time penalty at the time of consuming
		if (numUnits == maxSize) 
		{
            newLastEmptyDate = DateTime.Now.AddSeconds(-rechargingSpeed * (numUnits - _units)); 
		} 
		//Else just add 1 unit of time to lastTimeEmpty (why 1 ? because we must have less than 1 but we might have almost 2 here!)
		else 
		{
			//Add 1 unit to lastTimeEmpty date to consume it
            newLastEmptyDate = new DateTime(lastTimeEmpty.Value).AddSeconds(rechargingSpeed * _units);
		}

        lastTimeEmpty.Value = newLastEmptyDate.Ticks;

        WarRobotsBlackboard.Instance.savegame.Save();

        return true;
	}

    public int SecondsForFirstDelivery()
    {
        if (GetNumUnits() != 0)
        {
            return 0;
        }

        TimeSpan timeFromLastEmptying = DateTime.Now - new DateTime(lastTimeEmpty.Value);
        return (int)(rechargingSpeed - timeFromLastEmptying.TotalSeconds);
    }

	//When will it be full
	public TimeSpan TimeUntilFull() 
	{
        DateTime timeUntilFullDate = new DateTime(lastTimeEmpty.Value).AddSeconds(rechargingSpeed * maxSize);
        TimeSpan timeLeft = timeUntilFullDate - System.DateTime.Now;

        if (timeLeft.TotalSeconds < 0) 
        {
            return TimeSpan.Zero;
        }
            
        return timeLeft;
	}

    public TimeSpan TimeUntilNextDelivery()
    {
        if (GetNumUnits() == maxSize) 
        {
            return TimeSpan.Zero;
        }
 
        DateTime timeUntilNextDeliveryDate = new DateTime(lastTimeEmpty.Value);
        while (timeUntilNextDeliveryDate < DateTime.Now) 
        {
            timeUntilNextDeliveryDate = timeUntilNextDeliveryDate.AddSeconds(rechargingSpeed);
        }
           
        TimeSpan timeLeft = timeUntilNextDeliveryDate - System.DateTime.Now;
        return timeLeft;
    }

    public void FillOneUnit()
    {
        if (GetNumUnits() < maxSize - 1 )
        {
            lastTimeEmpty.Value = new DateTime(lastTimeEmpty.Value).AddSeconds(-rechargingSpeed).Ticks;
            WarRobotsBlackboard.Instance.savegame.Save();
        } 
        else 
        {
            Fill();         
        }
    }

	//Recharge fully
	public void Fill()
	{
        lastTimeEmpty.Value = System.DateTime.Now.AddSeconds(-rechargingSpeed * maxSize).Ticks;

        //Save
        WarRobotsBlackboard.Instance.savegame.Save();
	}
}
