// Stand-in for Android.Support.V4.App fragments (Xamarin.Android.Support): Fragment, FragmentActivity, FragmentManager, transactions.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object
    {
        internal FragmentActivity activity;
        internal FragmentManager manager;
        internal int containerId;
        internal string tag;
        internal bool added, hidden, created, viewCreated, started, resumed;
        internal View view;

        public FragmentActivity Activity => activity;
        public Context Context => activity;
        public Bundle Arguments { get; set; }
        public FragmentManager FragmentManager => manager;
        public View View => view;
        /// <summary>
        /// Needs the fragment resumed, where the real IsVisible instead needs its view attached to
        /// a window and set visible.
        /// </summary>
        public bool IsVisible => added && !hidden && view != null && resumed;
        public bool IsRemoving { get; internal set; }
        public string Tag => tag;
        public int Id => containerId;
        public Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Instance;
        public LayoutInflater LayoutInflater => activity?.LayoutInflater;

        public virtual void OnAttach(Context context)
        {
            if (context is Android.App.Activity a)
            {
                OnAttach(a);
            }
        }

        public virtual void OnAttach(Android.App.Activity activity)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public string GetString(int resId) => Res.GetString(resId);

        public void StartActivity(Intent intent) => Activities.Start(activity, intent, -1);
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;

        public FragmentManager SupportFragmentManager => fragments ?? (fragments = new FragmentManager(this));

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Only the base activity is destroyed; the support FragmentActivity also destroys its
        /// fragments, which here get no OnDestroy or OnDetach.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        internal readonly List<Fragment> fragments = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();

        internal FragmentManager(FragmentActivity activity)
        {
            this.activity = activity;
        }

        public event EventHandler BackStackChanged;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0)
            {
                return false;
            }
            var t = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            for (int i = t.ops.Count - 1; i >= 0; i--)
            {
                var op = t.ops[i];
                switch (op.Kind)
                {
                    case OpKind.Add:
                        RemoveFragment(op.Fragment, false);
                        break;
                    case OpKind.Remove:
                        AddFragment(op.Fragment, op.Fragment.containerId, op.Fragment.tag);
                        break;
                    case OpKind.Show:
                        SetHidden(op.Fragment, true);
                        break;
                    case OpKind.Hide:
                        SetHidden(op.Fragment, false);
                        break;
                }
            }
            BackStackChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        internal enum OpKind
        {
            Add,
            Remove,
            Show,
            Hide
        }

        internal sealed class Op
        {
            internal OpKind Kind;
            internal Fragment Fragment;
        }

        internal void Execute(FragmentTransaction t)
        {
            var done = new List<Op>();
            foreach (var op in t.pending)
            {
                switch (op.Kind)
                {
                    case FragmentTransaction.Kind.Add:
                        AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        done.Add(new Op { Kind = OpKind.Add, Fragment = op.Fragment });
                        break;
                    case FragmentTransaction.Kind.Replace:
                        foreach (var old in fragments.Where(f => f.containerId == op.ContainerId && f != op.Fragment).ToList())
                        {
                            RemoveFragment(old, t.backStack);
                            done.Add(new Op { Kind = OpKind.Remove, Fragment = old });
                        }
                        AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        done.Add(new Op { Kind = OpKind.Add, Fragment = op.Fragment });
                        break;
                    case FragmentTransaction.Kind.Remove:
                        RemoveFragment(op.Fragment, t.backStack);
                        done.Add(new Op { Kind = OpKind.Remove, Fragment = op.Fragment });
                        break;
                    case FragmentTransaction.Kind.Show:
                        SetHidden(op.Fragment, false);
                        done.Add(new Op { Kind = OpKind.Show, Fragment = op.Fragment });
                        break;
                    case FragmentTransaction.Kind.Hide:
                        SetHidden(op.Fragment, true);
                        done.Add(new Op { Kind = OpKind.Hide, Fragment = op.Fragment });
                        break;
                }
            }
            if (t.backStack)
            {
                t.ops = done;
                backStack.Add(t);
                BackStackChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void AddInline(Fragment f, ViewGroup holder)
        {
            f.activity = activity;
            f.manager = this;
            f.added = true;
            fragments.Add(f);
            f.OnAttach(activity);
            f.created = true;
            f.OnCreate(null);
            f.view = f.OnCreateView(activity.LayoutInflater, holder, null);
            if (f.view != null)
            {
                holder.AddView(f.view);
                f.OnViewCreated(f.view, null);
            }
            f.viewCreated = true;
            UiLoop.Main.Enqueue(() =>
            {
                if (f.added)
                {
                    f.OnActivityCreated(null);
                    Bring(f);
                }
            }, 0);
        }

        void AddFragment(Fragment f, int containerId, string tag)
        {
            if (f.added)
            {
                return;
            }
            f.activity = activity;
            f.manager = this;
            f.containerId = containerId;
            f.tag = tag ?? f.tag;
            f.added = true;
            f.IsRemoving = false;
            fragments.Add(f);
            if (!f.created)
            {
                f.OnAttach(activity);
                f.created = true;
                f.OnCreate(null);
            }
            // A fragment added with no container gets no OnActivityCreated in this stub, while the
            // real manager calls it for such fragments too.
            if (containerId != 0)
            {
                var container = activity.FindViewById(containerId) as ViewGroup ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerId.ToString("x") + " (" + Res.NameOf(containerId) + ") for fragment " + f.GetType().Name);
                f.view = f.OnCreateView(activity.LayoutInflater, container, null);
                if (f.view != null)
                {
                    f.view.parent?.RemoveView(f.view);
                    container.AddView(f.view);
                    if (f.hidden)
                    {
                        f.view.Visibility = ViewStates.Gone;
                    }
                    f.OnViewCreated(f.view, null);
                }
                f.viewCreated = true;
                f.OnActivityCreated(null);
            }
            if (activity.started)
            {
                Bring(f);
            }
        }

        static void Bring(Fragment f)
        {
            if (!f.started)
            {
                f.started = true;
                f.OnStart();
            }
            if (!f.resumed && f.activity.resumed)
            {
                f.resumed = true;
                f.OnResume();
            }
        }

        void RemoveFragment(Fragment f, bool keep)
        {
            if (!f.added)
            {
                return;
            }
            f.IsRemoving = true;
            if (f.resumed)
            {
                f.resumed = false;
                f.OnPause();
            }
            if (f.started)
            {
                f.started = false;
                f.OnStop();
            }
            if (f.viewCreated)
            {
                f.viewCreated = false;
                f.OnDestroyView();
                f.view?.parent?.RemoveView(f.view);
                f.view = null;
            }
            fragments.Remove(f);
            f.added = false;
            if (!keep)
            {
                f.created = false;
                f.OnDestroy();
                f.OnDetach();
                f.activity = null;
            }
        }

        void SetHidden(Fragment f, bool hide)
        {
            if (f.hidden == hide)
            {
                return;
            }
            f.hidden = hide;
            if (f.view != null)
            {
                f.view.Visibility = hide ? ViewStates.Gone : ViewStates.Visible;
            }
            f.OnHiddenChanged(hide);
        }

        internal void DispatchStart()
        {
            foreach (var f in fragments.ToArray())
            {
                if (!f.started)
                {
                    f.started = true;
                    f.OnStart();
                }
            }
        }

        internal void DispatchResume()
        {
            foreach (var f in fragments.ToArray())
            {
                if (!f.resumed)
                {
                    f.resumed = true;
                    f.OnResume();
                }
            }
        }

        internal void DispatchPause()
        {
            foreach (var f in fragments.ToArray())
            {
                if (f.resumed)
                {
                    f.resumed = false;
                    f.OnPause();
                }
            }
        }

        internal void DispatchStop()
        {
            foreach (var f in fragments.ToArray())
            {
                if (f.started)
                {
                    f.started = false;
                    f.OnStop();
                }
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitFragmentOpen = 4097;

        internal enum Kind
        {
            Add,
            Replace,
            Remove,
            Show,
            Hide
        }

        internal sealed class Pending
        {
            internal Kind Kind;
            internal Fragment Fragment;
            internal int ContainerId;
            internal string Tag;
        }

        readonly FragmentManager manager;
        internal readonly List<Pending> pending = new List<Pending>();
        internal List<FragmentManager.Op> ops;
        internal bool backStack;
        bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        FragmentTransaction Op(Kind kind, Fragment f, int containerId = 0, string tag = null)
        {
            pending.Add(new Pending { Kind = kind, Fragment = f, ContainerId = containerId, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(Kind.Add, fragment, containerViewId);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(Kind.Add, fragment, containerViewId, tag);
        public FragmentTransaction Add(Fragment fragment, string tag) => Op(Kind.Add, fragment, 0, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op(Kind.Replace, fragment, containerViewId);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(Kind.Replace, fragment, containerViewId, tag);
        public FragmentTransaction Remove(Fragment fragment) => Op(Kind.Remove, fragment);
        public FragmentTransaction Show(Fragment fragment) => Op(Kind.Show, fragment);
        public FragmentTransaction Hide(Fragment fragment) => Op(Kind.Hide, fragment);

        public FragmentTransaction AddToBackStack(string name)
        {
            backStack = true;
            return this;
        }

        /// <summary>
        /// Transitions are ignored, so no animation plays; the real transaction animates with the
        /// given transit.
        /// </summary>
        public FragmentTransaction SetTransition(int transit) => this;
        public FragmentTransaction SetTransition(Android.App.FragmentTransit transit) => this;

        /// <summary>
        /// Always gives 0, where the real Commit gives the back stack entry id, or a negative
        /// number when AddToBackStack was not called.
        /// </summary>
        public int Commit()
        {
            if (committed)
            {
                throw new Java.Lang.IllegalStateException("commit already called");
            }
            committed = true;
            UiLoop.Main.Enqueue(() => manager.Execute(this), 0);
            return 0;
        }
    }

    public static class ActivityCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);

        /// <summary>
        /// Always false here; the real call is true after the user has denied the permission
        /// without choosing not to be asked again.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;

        public static void FinishAffinity(Android.App.Activity activity) => activity.FinishAffinity();
    }
}
