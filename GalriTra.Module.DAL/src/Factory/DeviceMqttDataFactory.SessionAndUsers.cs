/*
 * Sends request-reply commands over MQTT to a device identified by its serial number, covering
 * heartbeat, logout, listing users and deleting users. Each method builds a protocol message,
 * publishes it on the topic "ToUFM/{sn}", then awaits GetResponse with the same id, serial number
 * and a command name. A reply counts only when GetResponse reports success and the parsed
 * response's Result is "OK". Otherwise the method returns false or an empty list, and it logs only
 * the non-OK results. Every method except the heartbeat signs its message with the MAC key read
 * from configDAL on each call.
 */
using GC.DolphinProtocol.Application;
using GC.DolphinProtocol.Application.Command;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GalriTra.Module.DAL.Factory
{
    public partial class DeviceMqttDataFactory
    {
        #region 心跳包

        /// <summary>
        /// The heartbeat is static and built without a MAC key, yet it still creates a throwaway
        /// instance to call GetResponse.
        /// </summary>
        public static async Task<bool> HeartBeat(int id, string sn)
        {
            var result = false;
            var jsonData = ApplicationProtocolFactory.GetMessage<HeartBeatRequest, HeartBeatRequest.Body>(body =>
            {
                body.Id = id;
            });
            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "HeartBeat");
            if (response.ResultBool)
            {
                var heartBeatResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as HeartBeatResponse;
                if (heartBeatResponse.Response.Result == "OK")
                    result = true;
                else
                    Logger.Instance.Error($"Received--HeartBeat>>Result:{sn} {heartBeatResponse.Response.Result}");
            }
            // False covers both a failed wait and a non-OK reply, but only the non-OK reply gets
            // logged.
            return result;
        }
        #endregion 心跳包

        #region 退出登录
        public async Task<bool> Logout(int id, string sn)
        {
            var result = false;
            // The MAC key is fetched on each call and passed to the message builder so the request
            // is sent signed.
            var Mackey = configDAL.GetMacKey();
            var jsonData = ApplicationProtocolFactory.GetMessageWithMac<LogoutRequest, LogoutRequest.Body>(Mackey, body =>
            {
                body.Id = id;
            });
            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "Logout");
            if (response.ResultBool)
            {
                var logoutResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as LogoutResponse;
                if (logoutResponse.Response.Result == "OK")
                    result = true;
                else
                    Logger.Instance.Error($"Received--Logout>>Result:{sn} {logoutResponse.Response.Result}");
            }

            return result;
        }

        #endregion 退出登录

        #region 查询用户

        public async Task<List<UserModel>> GetAllUser(int id, string sn)
        {
            var userModels = new List<UserModel>();
            var Mackey = configDAL.GetMacKey();
            var jsonData = ApplicationProtocolFactory.GetMessageWithMac<UserListRequest, UserListRequest.Body>(Mackey, body =>
            {
                body.Id = id;
            });
            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "UserList");
            if (response.ResultBool)
            {
                var userListResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as UserListResponse;
                if (userListResponse.Response.Result == "OK")
                {
                    // Each level string is parsed case-insensitively, so "admin" and "Admin" map
                    // to the same IdentificationEnum member; a level naming no member makes
                    // Enum.Parse throw.
                    foreach (var item in userListResponse.Response.UserList)
                        userModels.Add(new UserModel() { User = item.Name, Identification = (Enum.IdentificationEnum)System.Enum.Parse(typeof(Enum.IdentificationEnum), item.Level, true) });
                }
                else
                    Logger.Instance.Error($"Received--UserList>>Result:{sn} {userListResponse.Response.Result}");
            }
            // An empty list can mean the device has no users, the wait failed, or the reply was
            // not OK.
            return userModels;
        }

        #endregion 查询用户

        #region 删除用户

        /// <summary>
        /// Private, so deletion is reached only through other members of this class.
        /// </summary>
        private async Task<bool> Delete(int id, List<UserModel> userModels, string sn)
        {
            var result = false;
            var Mackey = configDAL.GetMacKey();
            var data = ApplicationProtocolFactory.GetMessageWithMac<DeleteUserRequest, DeleteUserRequest.Body>(Mackey, body =>
            {
                body.Id = id;
                // Only each model's User name goes into the request; its Identification is not
                // sent.
                body.UserInfo = (from i in userModels select new DeleteUserRequest.Body.UserInfoArgs() { Name = i.User }).ToList();
            });
            mqttSLClient.Publish($"ToUFM/{sn}", data);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "DeleteUser");
            if (response.ResultBool)
            {
                var deleteUserResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as DeleteUserResponse;
                if (deleteUserResponse.Response.Result == "OK")
                    result = true;
                else
                    Logger.Instance.Error($"Received--ConfigChange>>Result:{sn} {deleteUserResponse.Response.Result}");
            }
            return result;
        }

        #endregion 删除用户
    }
}
