/*
 * Owns the static device tree and keeps it in step with the database through DataFactory. Get
 * builds Root with the all-devices group first, the recently-opened group second, then each saved
 * user group, and finally places every stored device; later methods reach the two built-in groups
 * as Root.Groups[0] and Root.Groups[1], so that order must hold. Adding devices and groups and
 * deleting devices write to the database first and change the tree only when the write reports
 * success. A device appears as a separate DeviceViewModel in each group that holds it, matched
 * across groups by SN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalriTra.Base.Model;
using GalriTra.Module.DAL.Model;
using GalriTra.Util.Extension;

namespace GalriTra.Module.Base.ViewModel
{
    public class NodeFactory
    {
        /// <summary>
        /// GroupViewModel.GetItems compares against these IDs to keep the built-in groups out of
        /// flattened lists; Get assigns them to those groups.
        /// </summary>
        public const string AllGroupID = "0164E3B593D7491CB10579298042AB6C";
        public const string RecentlyGroupID = "0164E3B593D7491CB10579298042AB6C";
        /// <summary>
        /// Null until Get runs, so any method that reads Root needs Get first; with a private
        /// setter only Get replaces the tree, and a second call drops the old one.
        /// </summary>
        public static ITreeGroup Root { get; private set; }
        /// <summary>
        /// Titles are set in object initialisers while IsEditied is false, so no duplicate check or
        /// database write happens. Devices go in last because AddDeviceToGroup walks the group
        /// list: each is mapped from its DAO form and placed into All, into every Normal group
        /// whose stored SN list contains it, and into Recently, which is rebuilt whenever a device
        /// is new to it.
        /// </summary>
        public static void Get()
        {
            Root = new GroupViewModel();
            GroupViewModel allDevicesGroup = new GroupViewModel
            {
                ID = NodeFactory.AllGroupID,
                Title = Resource.Strings.Txt_DeviceList_AllDevices,
                GroupEnum = DAL.Enum.GroupEnum.All
            };
            Root.AddNode(allDevicesGroup);
            GroupViewModel recentlyGroup = new GroupViewModel
            {
                ID = NodeFactory.RecentlyGroupID,
                Title = Resource.Strings.Txt_DeviceList_RecentlyOpened,
                GroupEnum = DAL.Enum.GroupEnum.Recently
            };
            Root.AddNode(recentlyGroup);
            foreach (var item in Module.DAL.Model.DataFactory.GetGroupItems())
            {
                GroupViewModel groupViewModel = new GroupViewModel()
                {
                    ID = item.ID,
                    Title = item.Title,
                    GroupEnum = DAL.Enum.GroupEnum.Normal

                };
                Root.AddNode(groupViewModel);
            }
            foreach (var item in DataFactory.GetDeviceItems(DAL.Enum.GroupEnum.All))
            {
                DeviceInfoModel deviceInfoModel = item.MapTo<DAL.DAO.DeviceItem, DAL.Model.DeviceInfoModel>();
                AddDeviceToGroup(deviceInfoModel);
            }
        }
        /// <summary>
        /// Persists only; no tree node is added, removed or reordered.
        /// </summary>
        public static void UpdateDevice(DeviceInfoModel deviceInfoModel)
        {
            DAL.DAO.DeviceItem device = deviceInfoModel.MapTo<DeviceInfoModel, DAL.DAO.DeviceItem>();
            if (!Module.DAL.Model.DataFactory.UpdateDevice(device))
            {
                Error();
            }
        }
        public static void UpdateDeviceSN(string SN, string newSN)
        {
            // Only the All group, Groups[0], is searched. AddDeviceToGroup hands one
            // DeviceInfoModel to each view model it creates for a device, so changing SN here
            // changes it for those in the other groups too. Nothing is written to the database.
            DeviceViewModel deviceViewMode = Root.Groups[0].Nodes.Where(node => (node as DeviceViewModel).SN == SN).FirstOrDefault() as DeviceViewModel;
            deviceViewMode.DeviceInfo.SN = newSN;
        }
        public static void AddDevice(DeviceInfoModel deviceInfoModel, string GroupID = "")
        {
            var dataModel = deviceInfoModel.MapTo<DeviceInfoModel, Module.DAL.DAO.DeviceItem>();
            //数据库存的时候为null时报错
            dataModel.CloudPassword = dataModel.CloudPassword.IsNull() ? "" : dataModel.CloudPassword;
            // GroupID goes to SaveDevice with the record; the tree itself is then filled by
            // AddDeviceToGroup from the stored group membership, not from GroupID.
            if (Module.DAL.Model.DataFactory.SaveDevice(dataModel, GroupID))
            {
                AddDeviceToGroup(deviceInfoModel);
            }
            else
            {
                Error();
            }
        }
        /// <summary>
        /// Visits Root.Groups in order, so the All group gets its new view model before the
        /// Recently group is rebuilt from it. A group already holding a node with this SN is
        /// skipped, so repeat calls for one device add nothing, and a device already in Recently
        /// triggers no rebuild.
        /// </summary>
        public static void AddDeviceToGroup(DeviceInfoModel deviceInfoModel)
        {
            foreach (var group in NodeFactory.Root.Groups)
            {
                GroupViewModel groupViewModel = group as GroupViewModel;
                if (groupViewModel.Nodes.Where(i => (i as DeviceViewModel).SN == deviceInfoModel.SN).Count() > 0) continue;//如果已经包含设备，则不添加
                if (groupViewModel.GroupEnum == Module.DAL.Enum.GroupEnum.All)
                {
                    DeviceViewModel deviceViewModel = new DeviceViewModel(deviceInfoModel);
                    groupViewModel.AddNode(deviceViewModel);
                }
                else if (groupViewModel.GroupEnum == Module.DAL.Enum.GroupEnum.Recently)
                {
                    DeviceViewModel deviceViewModel = new DeviceViewModel(deviceInfoModel);
                    groupViewModel.AddNode(deviceViewModel);
                    //最近列表
                    if (group.Nodes.Count > 10)
                    {
                        // When the count passes 10, the node with the oldest OpenTime is removed;
                        // UpdateRecentlyGroup then replaces the contents regardless.
                        groupViewModel.RemoveNode(groupViewModel.Nodes.OrderBy(i => (i as DeviceViewModel).DeviceInfo.OpenTime).First());
                    }
                    // The rebuild adds the All group's own instances to Recently, and AddNode
                    // resets their Parent to the Recently group.
                    UpdateRecentlyGroup();
                }
                else if (groupViewModel.GroupEnum == Module.DAL.Enum.GroupEnum.Normal)
                {
                    // Membership comes from the stored SN list for this group ID, one query per
                    // Normal group per device.
                    if (Module.DAL.Model.DataFactory.GetGroupDeviceSN(groupViewModel.ID).Where(i => i == deviceInfoModel.SN).Count() > 0)
                    {
                        DeviceViewModel deviceViewModel = new DeviceViewModel(deviceInfoModel);
                        groupViewModel.AddNode(deviceViewModel);
                    }
                }
            }
        }
        /// <summary>
        /// Removes the device from its Parent group only, in the database and then in the tree. If
        /// that leaves it in no group (GetGroupDeviceCount is 0), the device itself is deleted
        /// through DeleteDeviceSync, which calls action after its own success; otherwise action is
        /// called here. On a failed database removal action is still called and no dialog is shown.
        /// </summary>
        public static void DeleteGroupDevice(DeviceViewModel deviceViewModel, Action action = null)
        {
            if (Module.DAL.Model.DataFactory.DeleteGroupDevice(deviceViewModel.Parent.ID, deviceViewModel.SN))
            {
                deviceViewModel.Parent.RemoveNode(deviceViewModel);
                if (Module.DAL.Model.DataFactory.GetGroupDeviceCount(deviceViewModel.SN) == 0)
                {
                    DeleteDeviceSync(deviceViewModel, action);
                }
                else
                {
                    if (!action.IsNull())
                    {
                        action();
                    }
                }

            }
            else
            {
                if (!action.IsNull())
                {
                    action();
                }
            }
        }

        public static void DeleteDevice(DeviceViewModel deviceViewModel)
        {
            // Unlike DeleteDeviceSync, an exception from either folder delete leaves this method
            // before the database is touched.
            System.IO.Directory.Delete(GalriTra.Base.Util.AppFolderUtil.GetOrCreateFolder(GalriTra.Base.Util.AppFolderUtil.LiveDataTemplateFodler, deviceViewModel.SN), true);
            System.IO.Directory.Delete(GalriTra.Base.Util.AppFolderUtil.GetOrCreateFolder(GalriTra.Base.Util.AppFolderUtil.HistoricalDataTemplateFodler, deviceViewModel.SN), true);
            if (Module.DAL.Model.DataFactory.DeleteDevice(deviceViewModel.SN))
            {
                foreach (GroupViewModel groupViewModel in Root.Groups)
                {
                    // In each root group only the first node with this SN is removed; a group
                    // without one passes null to Remove, which returns false and changes nothing.
                    groupViewModel.Nodes.Remove(groupViewModel.Nodes.Where(node => (node as DeviceViewModel).SN == deviceViewModel.SN).FirstOrDefault());
                }
            }
            else
            {
                Error();
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it. The action is the only completion
        /// signal, and it fires only after a successful delete. A template folder that cannot be
        /// deleted (a file in it is locked) is logged and left, and the device is still deleted.
        /// </summary>
        public static async void DeleteDeviceSync(DeviceViewModel deviceViewModel, Action action = null)
        {
            try
            {
                System.IO.Directory.Delete(GalriTra.Base.Util.AppFolderUtil.GetOrCreateFolder(GalriTra.Base.Util.AppFolderUtil.LiveDataTemplateFodler, deviceViewModel.SN), true);
                System.IO.Directory.Delete(GalriTra.Base.Util.AppFolderUtil.GetOrCreateFolder(GalriTra.Base.Util.AppFolderUtil.HistoricalDataTemplateFodler, deviceViewModel.SN), true);
            }
            catch (Exception ex)
            {
                GalriTra.Util.Common.Logger.Instance.Error("Delete device folders failed", ex);
            }
            if (await Module.DAL.Model.DataFactory.DeleteDeviceAsync(deviceViewModel.SN))
            {
                // Runs after the await and uses the same first-match-per-group sweep as
                // DeleteDevice.
                foreach (GroupViewModel groupViewModel in Root.Groups)
                {
                    groupViewModel.Nodes.Remove(groupViewModel.Nodes.Where(node => (node as DeviceViewModel).SN == deviceViewModel.SN).FirstOrDefault());
                }
                if (!action.IsNull())
                {
                    action();
                }
            }
            else
            {
                Error();
            }
        }

        public static void DeleteGroup(GroupViewModel groupViewModel)
        {
            // Devices in the group are not deleted here, unlike DeleteGroupAsync.
            Root.RemoveNode(groupViewModel);
            Module.DAL.Model.DataFactory.DeleteGroup(groupViewModel.ID);
        }
        public static async void DeleteGroupAsync(GroupViewModel groupViewModel)
        {
            // ToList snapshots the nodes because DeleteDeviceSync removes them from this very
            // collection, and enumerating Nodes live could throw once it changed. Task.Run
            // completes as soon as the async void DeleteDeviceSync reaches its first await, so
            // each pass does not wait for that device's database delete, and the group can leave
            // the tree before its devices do.
            foreach (var node in groupViewModel.Nodes.ToList())
            {

                await Task.Run(() =>
                {
                    DeleteDeviceSync(node as DeviceViewModel);
                });
            }
            Root.RemoveNode(groupViewModel);
            Module.DAL.Model.DataFactory.DeleteGroup(groupViewModel.ID);
        }

        /// <summary>
        /// The ID is a new GUID string. Title is set while IsEditied is false, so no duplicate-name
        /// check happens here; the group joins Root only after SaveGroup reports success.
        /// </summary>
        public static void AddGroup(string groupName)
        {
            GroupViewModel groupViewModel = new GroupViewModel()
            {
                ID = Guid.NewGuid().ToString(),
                Title = groupName,
                GroupEnum = DAL.Enum.GroupEnum.Normal
            };
            if (Module.DAL.Model.DataFactory.SaveGroup(new DAL.DAO.GroupItem
            {
                ID = groupViewModel.ID,
                Title = groupViewModel.Title
            }))
            {
                Root.AddNode(groupViewModel);
            }
            else
            {
                Error();
            }
        }

        /// <summary>
        /// Called from the GroupViewModel Title setter after a rename; copies ID and Title into a
        /// DAO item for the database, leaving the tree alone because the view model already carries
        /// the new title.
        /// </summary>
        public static void UpdateGroup(GroupViewModel groupViewModel)
        {
            DAL.DAO.GroupItem group = new DAL.DAO.GroupItem
            {
                ID = groupViewModel.ID,
                Title = groupViewModel.Title
            };
            if (!Module.DAL.Model.DataFactory.UpdateGroup(group))
            {

            }
        }
        public static void UpdateRecentlyGroup()
        {
            // Rebuilds Recently from scratch: All devices ordered by OpenTime, reversed to newest
            // first, first 10 taken. With 12 devices the 10 with the latest OpenTime appear; with
            // 3 devices all 3 do. The nodes stay shared with the All group.
            Root.Groups[1].Nodes.Clear();
            foreach (var item in Root.Groups[0].Nodes.OrderBy(i => (i as DeviceViewModel).DeviceInfo.OpenTime).Reverse().Take(10))
            {
                Root.Groups[1].AddNode(item);
            }
        }
        static void Error()
        {
            // Shared warning dialog shown by the methods here when a DataFactory write reports
            // failure.
            GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_dlg_DataBase_Error);

        }

        /// <summary>
        /// Queries the stored SN list of each Normal group and joins the matching titles, each
        /// followed by a comma: a device in "Lab" and "Field" gives "Lab,Field,", a device in none
        /// gives an empty string. Built-in groups are never named.
        /// </summary>
        public static string GetGroupNames(string SN)
        {
            string res = "";
            foreach (var item in Root.Groups)
            {
                GroupViewModel viewModel = item as GroupViewModel;
                if (viewModel.GroupEnum == DAL.Enum.GroupEnum.Normal)
                {
                    if (DataFactory.GetGroupDeviceSN(viewModel.ID).Where(i => i == SN).Count() > 0)
                    {
                        res += viewModel.Title + ",";
                    }

                }
            }
            return res;
        }
    }
}
