// Stand-in for Plugin.CurrentActivity, which the package registry does not serve: Init with the
// application registers for its activities' lifecycle, so Activity follows the activity created
// last.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        class CurrentActivityImplementation : ICurrentActivity, Application.IActivityLifecycleCallbacks
        {
            public Activity Activity { get; private set; }

            public void Init(Application application)
            {
                application.RegisterActivityLifecycleCallbacks(this);
            }

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
                Activity = activity;
            }
        }
    }
}
