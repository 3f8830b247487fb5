/*
 * Keeps one device's alarm list in step with live data and lets the user acknowledge alarms singly
 * or in bulk. OnLoad subscribes UpdateLiveData to LiveDataParameter events on the UI thread, and
 * Unload removes that subscription. UpdateLiveData matches events by SN and reconciles AlarmItems
 * by each alarm's Index. The clear commands remove items locally and then send their indices to
 * the device through AckAlarm. IsAllChecked is shared state: setting it marks every current item,
 * and items added later take its value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util;
using GalriTra.Util.Common;
using Prism.Events;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// NonShared creation gives each importer its own instance, with its own alarm list and
    /// subscription.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AlarmsViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// Backs IsAllChecked and is also the starting IsChecked value for alarms that arrive after
        /// it is set.
        /// </summary>
        private bool isAllChecked = false;
        /// <summary>
        /// 报警信息
        /// </summary>
        private ObservableCollection<AlarmModel> alarmItems = new ObservableCollection<AlarmModel>();
        public override void OnLoad()
        {
            base.OnLoad();
            this.Subscribe<LiveDataParameter>(this.UpdateLiveData, ThreadOption.UIThread);
        }

        public override void Unload()
        {
            this.Unsubscribe<LiveDataParameter>(this.UpdateLiveData);
        }
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllChecked
        {
            get { return this.isAllChecked; }
            set
            {
                this.SetProperty(ref this.isAllChecked, value, nameof(IsAllChecked));
                // Runs on every set, even when the value is unchanged, so setting the same state
                // again still overwrites any individual ticks.
                this.SetAllIsChecked(value);
            }
        }

        /// <summary> 
        /// 报警列表
        /// </summary>
        public ObservableCollection<AlarmModel> AlarmItems
        {
            get
            {
                return this.alarmItems;
            }
            set { this.alarmItems = value; }
        }

        /// <summary>
        /// 清除选中报警命令
        /// </summary>
        public ICommand ClearMultipleCommand
        {
            get
            {
                // A new command object is built each time the property is read.
                var command = new GenericCommand
                {
                    CanExecuteCallback = x => this.DeviceInfo.IsCanExecute && AlarmItems.Where(i => i.IsChecked).Count() > 0,
                    ExecuteCallback = obj =>
                    {
                        if (WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_Function_Diagnostic_Alarms_Warning_ClearAlarms) == true)
                        {
                            List<int> indexList = new List<int>();
                            // Walks backwards so that removing an item does not shift the
                            // positions of items not yet visited.
                            for (int i = AlarmItems.Count - 1; i >= 0; i--)
                            {
                                if (AlarmItems[i].IsChecked)
                                {
                                    indexList.Add(AlarmItems[i].Index);
                                    AlarmItems.Remove(AlarmItems[i]);
                                }
                            }
                            // Items leave the list before the device is told; if a later live
                            // update still reports an Index, UpdateLiveData adds it back unticked
                            // unless IsAllChecked is set.
                            this.AckAlarm(indexList);
                        }
                    },
                };
                return command;
            }
        }
        /// <summary>
        /// 清除单个报警命令
        /// </summary>
        public ICommand ClearOneCommand
        {
            get
            {
                var command = new GenericCommand
                {
                    CanExecuteCallback = x => true,
                    ExecuteCallback = obj =>
                    {
                        if (WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_Function_Diagnostic_Alarms_Warning_ClearAlarms) == true)
                        {
                            // The command parameter must be the row's AlarmModel; any other value
                            // does nothing after the dialog is confirmed.
                            if (obj is AlarmModel)
                            {
                                List<int> indexList = new List<int>();
                                AlarmModel alarmModel = obj as AlarmModel;
                                indexList.Add(alarmModel.Index);
                                AlarmItems.Remove(alarmModel);
                                this.AckAlarm(indexList);
                            }
                        }
                    },
                };
                return command;
            }
        }
        #region 实时数据
        private void UpdateLiveData(LiveDataParameter liveDataParameter)
        {
            // Events for other devices are ignored.
            if (this.SN == liveDataParameter.SN)
            {
                // 删除多余的数据
                var dels = AlarmItems.Where(i => liveDataParameter.Alarms.Where(j => j.Index == i.Index).Count() == 0).ToList();
                foreach (var item in dels)
                {
                    AlarmItems.Remove(item);
                }
                // 增加新的数据
                foreach (var item in liveDataParameter.Alarms)
                {
                    // Items already present are left untouched, which keeps their IsChecked state;
                    // an Index repeated within one event is added only once.
                    if (AlarmItems.Where(i => i.Index == item.Index).Count() == 0)
                    {
                        item.IsChecked = this.IsAllChecked;
                        AlarmItems.Add(item);
                    }
                }

            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// 设置所有的选择情况
        /// </summary>
        /// <param name="isChecked"></param>
        private void SetAllIsChecked(bool isChecked)
        {
            foreach (var item in this.AlarmItems)
            {
                item.IsChecked = isChecked;
            }
        }
        /// <summary>
        ///应答报警
        /// </summary>
        private async void AckAlarm(List<int> indexList)
        {
            // Being async void, the method hands control back to the command at this await, so the
            // command finishes without waiting for the device reply.
            bool result = await DeviceMqttDataFactory.AckAlarm(this.DeviceInfo, indexList);
        }
        #endregion
    }
}
