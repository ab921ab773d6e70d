/*
 * Schedules the pause-time batch. It sets three fixed reminders at 4, 3 and 7 days. It adds an Ap
 * reminder at its remaining seconds, but only while recovery is below the maximum. Last come the
 * week of event notifications from NotificationChaosSameTimeCreator.
 */
using FenteLio;

public class NotificationExcutor
{
    public NotificationExcutor()
    {
    }

    public static void Create()
    {
        NotificationManager.NotificationMessage("ココネが病気になっちゃったよ！", TimeUtil.DayToSeconds(4), false);
        NotificationManager.NotificationMessage("ココネが寂しがってるよ！", TimeUtil.DayToSeconds(3), false);
        NotificationManager.NotificationMessage("ココネが寂しがってるよ！", TimeUtil.DayToSeconds(7), false);

		if (Ap.currentRecovery < Ap.MAX_RECOVERY) {
			SetAp (Ap.GetApRemainSeconds ());
		}

		if (LeftTime.remainTime != 0) {
			SetSleep (LeftTime.remainTime);
		}

        new NotificationChaosSameTimeCreator().Create();
    }

    public static void SetAp(int seconds)
    {
        NotificationManager.NotificationMessage("栄養が満タンになったよ！", seconds, false);
    }

    public static void SetSleep(int seconds)
    {
    }
}
