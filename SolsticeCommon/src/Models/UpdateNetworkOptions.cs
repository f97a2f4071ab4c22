/*
 * Change-notifying counterpart of NetworkOptions. It holds the same per-family option objects plus
 * a bindable list of interface ids, and re-raises any change in any of them as its own
 * PropertyChanged, so one handler sees every edit. ReplaceWith copies another instance into the
 * existing objects, keeping bindings to them intact.
 */
using System.ComponentModel;
using MelnoNia.Framework.Utility;

namespace Solstice.Common.Models
{
    public class UpdateNetworkOptions : PropertyChangedNotifier
    {
        public TesiraNetworkOptions TesiraNetworkOptions { get; } = new TesiraNetworkOptions();
        public DevioNetworkOptions DevioNetworkOptions { get; } = new DevioNetworkOptions();
        public AtomNetworkOptions AtomNetworkOptions { get; } = new AtomNetworkOptions();
        public BindingList<UpdateNetworkInterface> NetworkInterfaces { get; } = new BindingList<UpdateNetworkInterface>();
        public DynasoundNetworkOptions DynasoundNetworkOptions { get; } = new DynasoundNetworkOptions();
        public QtProNetworkOptions QtProNetworkOptions { get; } = new QtProNetworkOptions();
        public BubbleWrapNetworkOptions HybridBoxNetworkOptions { get; } = new BubbleWrapNetworkOptions();

        public UpdateNetworkOptions()
        {
            // Each child's PropertyChanged, and every ListChanged of the interface list, is
            // forwarded as a change of this object; the handlers are attached once here.
            TesiraNetworkOptions.PropertyChanged += (sender, args) => FirePropertyChanged(); 
            DevioNetworkOptions.PropertyChanged += (sender, args) => FirePropertyChanged(); 
            AtomNetworkOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
            NetworkInterfaces.ListChanged += (sender, args) => FirePropertyChanged();
            DynasoundNetworkOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
            QtProNetworkOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
            HybridBoxNetworkOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
        }

        public void ReplaceWith(UpdateNetworkOptions newOptions)
        {
            TesiraNetworkOptions.ReplaceWith(newOptions.TesiraNetworkOptions);
            DevioNetworkOptions.ReplaceWith(newOptions.DevioNetworkOptions);
            AtomNetworkOptions.ReplaceWith(newOptions.AtomNetworkOptions);
            DynasoundNetworkOptions.ReplaceWith(newOptions.DynasoundNetworkOptions);
            QtProNetworkOptions.ReplaceWith(newOptions.QtProNetworkOptions);
            HybridBoxNetworkOptions.ReplaceWith(newOptions.HybridBoxNetworkOptions);

            // Clearing and re-adding raises ListChanged for each step, so listeners see a reset
            // and then one add per interface.
            NetworkInterfaces.Clear();

            foreach (var networkInterface in newOptions.NetworkInterfaces)
            {
                // Only the Id is copied, into a fresh instance, so later edits to newOptions do
                // not reach this list.
                NetworkInterfaces.Add(new UpdateNetworkInterface { Id = networkInterface.Id });
            }
        }
    }
}
