/*
 * Represents one group in the device tree: a container whose Nodes hold devices and sub-groups,
 * with sub-groups also listed in Groups. AddNode and RemoveNode keep those two collections in
 * step, and AddNode sets the child's Parent. GetItems walks Nodes recursively to flatten devices,
 * skipping the built-in all-devices and recently-opened groups by ID. The Title setter is also the
 * rename path: while IsEditied is set, a new name is checked through the data layer and, when
 * accepted, saved with NodeFactory.UpdateGroup. Icon is picked from GroupEnum, and several async
 * lookups throw NotSupportedException.
 */
using GalriTra.Base.Model;
using GalriTra.Module.DAL.Enum;
using GalriTra.Util.Extension;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Media;

namespace GalriTra.Module.Base.ViewModel
{
    [System.ComponentModel.Composition.Export]
    public class GroupViewModel : GalriTra.Base.ViewModel.ViewModelBase, ITreeGroup
    {
        private string id;
        public string ID { get { return id; } set { SetProperty(ref id, value); } }

        private string title;
        /// <summary>
        /// Null or whitespace values are dropped silently. With IsEditied false, as in
        /// NodeFactory's object initialisers, the value is stored directly. With IsEditied true,
        /// DataFactory.GetGroup(value) decides: false stores the title, then calls
        /// NodeFactory.UpdateGroup, which reads Title from this object and so must come after the
        /// store, then clears IsEditied; true shows the repeated-name warning, keeps the old title
        /// and clears IsEditied. Each non-blank rename attempt uses up the flag.
        /// </summary>
        public string Title { get { return title; } set { if(!string.IsNullOrWhiteSpace(value)) { if(!IsEditied) { SetProperty(ref title, value); } else if(!DAL.Model.DataFactory.GetGroup(value)) { SetProperty(ref title, value); NodeFactory.UpdateGroup(this); IsEditied = false; } else { GalriTra.Base.Windows.WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_dlg_Group_Name_Repetitive); IsEditied = false; } } }    }

        private string fullPath;

        public string FullPath
        {
            get { return fullPath; }
        }

        #region 属性

        private bool isLoading = false;

        public bool IsLoading
        {
            get { return isLoading; }
        }

        private bool isExpanded = false;

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetProperty(ref isExpanded, value); }
        }

        private bool isCanceled = false;

        public bool IsCanceled
        {
            get { return isCanceled; }
        }

        private ObservableCollection<ITreeGroup> groups = new ObservableCollection<ITreeGroup>();

        public ObservableCollection<ITreeGroup> Groups
        {
            get { return groups; }
        }

        private ObservableCollection<ITreeNode> nodes = new ObservableCollection<ITreeNode>();

        public ObservableCollection<ITreeNode> Nodes
        {
            get { return nodes; }
        }

        private ObservableCollection<ITreeNode> items = new ObservableCollection<ITreeNode>();

        public IEnumerable<ITreeNode> Items
        {
            get { return items; }
        }

        private ImageSource icon;
        public ImageSource Icon
        {
            get
            {
                // The icon is chosen by GroupEnum rather than by ID, because the two built-in
                // groups carry the same ID.
                if (GroupEnum == GroupEnum.All)
                {
                    return GalriTra.Resource.Images.Icon_Devicelist_Group_AllDevice;
                }
                else if (GroupEnum == GroupEnum.Recently)
                {
                    return GalriTra.Resource.Images.Icon_Devicelist_Group_Recently;
                }
                else
                {
                    return GalriTra.Resource.Images.Icon_Devicelist_Group;
                }
            }
        }

        private bool isEnabled;

        public bool IsEnabled { get { return isEnabled; } set { SetProperty(ref isEnabled, value); } }

        private bool isGroup = true;

        public bool IsGroup
        {
            get { return isGroup; }
        }

        private bool isNode = false;

        public bool IsNode
        {
            get { return isNode; }
        }

        private bool isSelected;

        public bool IsSelected { get { return isSelected; } set { SetProperty(ref isSelected, value); } }

        private bool isShowCheckbox;

        public bool IsShowCheckbox { get { return isShowCheckbox; } set { SetProperty(ref isShowCheckbox, value); } }

        private bool? isChecked;

        public bool? IsChecked { get { return isChecked; } set { SetProperty(ref isChecked, value); } }

        private ITreeGroup parent;

        /// <summary>
        /// Parent changes raise no change notice; AddNode is what assigns it.
        /// </summary>
        public ITreeGroup Parent { get { return parent; } set { parent = value; } }

        /// <summary>
        /// NodeFactory branches on this value (All, Recently, Normal) to decide how a device gets
        /// into the group.
        /// </summary>
        public GroupEnum GroupEnum { get; set; }

        public ITreeGroup VirtualParent { get; set; }
        #endregion 属性

        public void Cancel()
        {
            throw new NotSupportedException();
        }

        public void SetChecked(bool? isChecked)
        {
            this.IsChecked = isChecked;
        }

        /// <summary>
        /// A group goes into both Groups and Nodes, a device into Nodes only. There is no duplicate
        /// check, so adding the same node twice lists it twice, and adding a node that already has
        /// a parent repoints Parent but leaves it in the old group's collections.
        /// </summary>
        public void AddNode(ITreeNode treeNode)
        {
            treeNode.Parent = this;
            if (treeNode is ITreeGroup)
            {
                Groups.Add(treeNode as ITreeGroup);
            }
            Nodes.Add(treeNode);
        }

        /// <summary>
        /// Mirrors AddNode but leaves Parent pointing at this group; removing a node that is not
        /// present changes nothing.
        /// </summary>
        public void RemoveNode(ITreeNode treeNode)
        {
            if (treeNode is ITreeGroup)
            {
                Groups.Remove(treeNode as ITreeGroup);
            }
            Nodes.Remove(treeNode);
        }

        public IEnumerable<ITreeGroup> GetGroups()
        {
            return Groups;
        }

        /// <summary>
        /// Flattens starting from this group's own Nodes; called on Root it yields the devices of
        /// every user group plus any devices Root holds directly.
        /// </summary>
        public IEnumerable<ITreeNode> GetItems()
        {
            return GetItems(this.nodes);
        }


        public IEnumerable<ITreeNode> GetNodes()
        {
            return Nodes;
        }

        public Task<IEnumerable<ITreeGroup>> GetGroupsAsync()
        {
            throw new NotSupportedException();
        }

        public Task<IEnumerable<ITreeNode>> GetItemsAsync()
        {
            // Runs the synchronous flatten on a thread-pool thread, enumerating the live Nodes
            // collections from there.
            return Task.Run<IEnumerable<ITreeNode>>(() =>
            {
                return GetItems();
            });
        }

        public Task<IEnumerable<ITreeNode>> GetNodesAsync()
        {
            throw new NotSupportedException();
        }

        public Task<ITreeNode> FindItemAsync(string title, bool isRecursive = true)
        {
            throw new NotSupportedException();
        }



        //区别在于不包括虚拟组
        public Collection<ITreeNode> GetItems(Collection<ITreeNode> list)
        {
            // Depth-first flatten: devices are appended in list order, each sub-group contributes
            // its own flattened devices, and built-in groups are skipped by ID. Duplicates are
            // kept. Example: Root holding All{A,B}, Recently{A}, G1{A,C} and G2{C} gives [A, C,
            // C], the two C entries being separate view models.
            Collection<ITreeNode> collection = new Collection<ITreeNode>();
            foreach (var treeNode in list)
            {
                if (treeNode is ITreeGroup)
                {
                    // The built-in groups carry AllGroupID and RecentlyGroupID (the same value), so
                    // this test skips each of them. That keeps their devices from being collected a
                    // second time.
                    if ((treeNode as GroupViewModel).ID == NodeFactory.AllGroupID || (treeNode as GroupViewModel).ID == NodeFactory.RecentlyGroupID)
                    {
                        continue;
                    }
                    collection.AddRange(GetItems((treeNode as ITreeGroup).Nodes));
                }
                else
                {
                    collection.Add(treeNode);
                }
            }
            return collection;
        }

        public GroupViewModel()
        {
        }

        public GroupViewModel(ImageSource icon)
        {
            this.icon = icon;
        }
        #region 编辑字段
        private bool isEditing = false;
        /// <summary>
        /// IsEditing and IsEditied are separate flags; only IsEditied gates the checks in the Title
        /// setter, and that setter clears it after each non-blank rename attempt.
        /// </summary>
        public bool IsEditing { get { return isEditing; } set {  SetProperty(ref isEditing, value); } }
        private bool isEdited = false;
        public bool IsEditied { get { return isEdited; } set { SetProperty(ref isEdited, value); } }
        #endregion 编辑字段
    }
}
