/*
 * Assigns the numeric RPC identifiers, stored as ushort, that IAsyncRpcHttpAgent.CallRpc takes as
 * rpcId. Most members take the previous value plus one, and a few explicit values restart the
 * sequence, leaving gaps such as 33–99, 111, 139–140, 167 and 209–214.
 */
namespace BraroNia.Net
{
    public enum RpcEnum : ushort
    {
        /// <summary>
        /// Numbering starts at 1, so Rpc_regist through Rpc_timestamp are 1–14 and the next block
        /// runs on to Rpc_check_identity = 32; inserting or moving a member here shifts every later
        /// value up to Rpc_zoo_register.
        /// </summary>
        Rpc_regist = 1,
        Rpc_unregist,
        Rpc_svr_accept,
        Rpc_net_error,
        Rpc_svr_node_join,
        Rpc_http_node_quit,
        Rpc_recv_player_msg,
        Rpc_gm_cmd,
        Rpc_log,
        Rpc_meta_list,
        Rpc_update_file,
        Rpc_reload_csv,
        Rpc_get_meta,
        Rpc_timestamp,

        Rpc_center_account_login2,
        Rpc_center_account_reg2,
        Rpc_center_platform_reg,
        Rpc_center_reg_if2,
        Rpc_center_change_password2,
        Rpc_center_set_game_route2,
        Rpc_center_set_game_json2,
        Rpc_center_game_info2,
        Rpc_center_player_login_addr2,
        Rpc_center_bind_info2,
        Rpc_center_isvalid_bind_info2,
        Rpc_nric_set2,
        Rpc_nric_birthday2,
        Rpc_nric_copy_to2,
        Rpc_nric_online_time_get2,
        Rpc_nric_online_time_set2,
        Rpc_set_identity,
        Rpc_check_identity,

        /// <summary>
        /// Restarts at 100, running to Rpc_login_get_game_list = 110.
        /// </summary>
        Rpc_zoo_register = 100,
        Rpc_center_account_login,
        Rpc_center_account_reg,
        Rpc_center_reg_check,
        Rpc_center_change_password,
        Rpc_center_bind_info,
        Rpc_login_del_account_cache,
        Rpc_center_set_game_route,
        Rpc_login_account_login,
        Rpc_login_relay_to_center,
        Rpc_login_get_game_list,

        /// <summary>
        /// Jumps to 112 and runs without a break to Rpc_order_info = 138.
        /// </summary>
        Rpc_gateway_check_identity = 112,
        Rpc_gateway_relay_game_login,
        Rpc_gateway_relay_game_create_player,
        Rpc_gateway_login_token,
        Rpc_gateway_relay,
        Rpc_center_create_visitor,
        Rpc_file_delete,
        Rpc_file_update_list,
        Rpc_friend_get_friend_list,
        Rpc_friend_add,
        Rpc_friend_del,
        Rpc_gateway_to_svr,

        Rpc_save_download_binary2,
        Rpc_save_get_meta_info,
        Rpc_save_upload_binary2,
        Rpc_save_download_data,
        Rpc_save_upload_binary,
        Rpc_save_download_binary,
        Rpc_game_login,
        Rpc_game_create_player,
        Rpc_game_login_token,
        Rpc_game_daily_sign_in,
        Rpc_game_look_over_daily_sign_in,
        Rpc_game_heart_beat,
        Rpc_game_logout,
        Rpc_order_success,
        Rpc_order_info,
        /// <summary>
        /// The explicit 141 skips 139 and 140, and the run then climbs to Rpc_nric_copy_to = 166.
        /// </summary>
        Rpc_game_get_svr_save = 141,
        Rpc_game_show_player_award,
        Rpc_game_get_player_award_ok,
        Rpc_login_bulletin,
        Rpc_login_move_player_db,
        Rpc_game_move_player_db,
        Rpc_game_move_player_db2,
        Rpc_save_check_mac,
        Rpc_save_unbind_mac_by_email,
        Rpc_center_set_game_json,
        Rpc_game_check_forbid,
        Rpc_center_get_game_json,
        Rpc_save_unbind_mac,
        Rpc_login_send_email,
        Rpc_center_account_reg_force,
        Rpc_center_get_account_by_aid,

        Rpc_center_isvalid_bind_info,
        Rpc_center_get_game_route,

        Rpc_login_gift_get,
        Rpc_center_player_login_addr,
        Rpc_center_reg_if,
        Rpc_center_nric_set,
        Rpc_center_nric_birthday,
        Rpc_nric_online_time_get,
        Rpc_nric_online_time_set,
        Rpc_nric_copy_to,
        /// <summary>
        /// 168 leaves 167 unused, and Rpc_save_get_time_info and Rpc_save_unbind_mac2 are pinned at
        /// 207 and 208.
        /// </summary>
        Rpc_nric_get = 168,
        Rpc_save_get_time_info = 207,

        Rpc_save_unbind_mac2 = 208,
        /// <summary>
        /// Restarts at 215, so Rpc_login_sms_check is 216.
        /// </summary>
        Rpc_login_sms_code = 215,
        Rpc_login_sms_check,
        /// <summary>
        /// RpcEnumCnt evaluates to 217, one past the highest value, so it bounds the values rather
        /// than counting the members.
        /// </summary>
        RpcEnumCnt
    }

}
