/*
 * Holds one language's text as public string fields. Strings.loadTxt sets a field when a text key
 * equals its name exactly, case included, and loadJson fills the fields by JSON deserialization. A
 * field whose key is absent stays null. getByName reads the key dictionary rather than these
 * fields, so a key can be looked up by name even without a field here.
 */
using System;

/// <summary>
/// Serializable marks the type for serializers; the loaders here set its fields through reflection
/// and JsonFx.
/// </summary>
[Serializable]
public class StringsData {
	//Alerts
	public string ALERT_WELCOME_CAPTAIN_NOTREADY;
	public string ALERT_WELCOME_CAPTAIN_TRAINING;

	public string ALERT_NEED_LOGIN;

	public string ALERT_WELCOME_CAPTAIN_READY;
	public string ALERT_WELCOME_CAPTAIN_READY_ONE;

	public string ALERT_NEED_CHARGE;
	public string ALERT_TIP_FIGHT0;

	public string ALERT_TIP_TRAINING0;

	public string ALERT_CHECK_UPGRADE;

	public string ALERT_MAX_LEVEL_ALREADY;

	public string ALERT_NOT_PURCHASED_SHIP;

	public string ALERT_CHECK_BUY;

	public string ALERT_SUCCESFULLY_PURCHASED;

	public string ALERT_NOT_ENOUGH_GEM;

	public string ALERT_NOT_ENOUGH_GOLD;

	public string ALERT_NOT_PREPARED_YET;

	public string ALERT_CONGRATULATION_UPGRADE_SHIP;

	public string ALERT_CONGRATULATION_BUY_SHIP;

	public string ALERT_MAX_SIDE_WEAPON;

	public string ALERT_LOGGED_OUT;

	public string ALERT_CHARGING_FINISHED;

	public string ALERT_THE_STAGE_IS_LOCKED_HELL;
	public string ALERT_THE_STAGE_IS_LOCKED;

	public string ALERT_LOGIN_ALREADY;

	//menu strings
	public string achivement;
	public string all_rank;
	public string app_morningkit;
	public string app_mousekit;
	public string app_sketchkit;

	public string app_timetablekit;
	public string app_triptobusan;
	public string best_score;
	public string bomb;
	public string bombs_left;

	public string buy;

	/// <summary>
	/// Field order does not matter because loading matches names, so caution0 to caution4 work in
	/// any declaration order.
	/// </summary>
	public string clear;
	public string caution3;
	public string caution0;

	public string caution2;

	public string caution1;
	public string caution4;
	public string close;
	public string common_cancel;

	public string common_off;

	public string common_ok;

	public string common_on;
	public string connecting;
	public string continue_game;
	public string coupon_input;

	public string credits;
	public string crazy;
	public string currency;

	public string daily_bonus;

	public string dd_hh_mm_ss;
	public string demo_ending;

	public string download_apps;
	public string earn_gift;

	public string easy;
	public string expired_coupon;

	public string facebook;
	public string facebook_like;

	public string feedback;
	public string fight;

	public string for_sale;
	public string friends_rank;
	public string friendship_donation;

	public string game_info;
	public string game_menu_best_score;
	public string game_menu_FAIL;
	public string game_menu_next;
	public string game_menu_quit;

	public string game_menu_RESULT;

	public string game_menu_retry;
	public string game_menu_reward;
	public string game_menu_score;
	public string game_menu_SUCCESS;
	public string game_menu_time;
	public string getting_friends_list;
	public string go;
	public string go_to_the_next_space;
	public string good_job0;
	public string good_job1;

	public string good_job2;
	public string good_job3;
	public string good_job4;
	public string guide;
	public string guide_bomb;
	public string guide_drag;

	public string guide_life;

	public string guide_sw;

	public string hard;

	public string heartplus_info;
	public string hell;
	public string icon_gem;

	public string icon_gold;


	public string info;
	public string invalid_coupon;
	public string invitation_caption;

	public string invitation_detail;
	public string invitation_detail2;
	public string invitation_event;

	public string invitation_event_complete;

	public string invitation_reward_final;
	public string invitation_reward_success;
	public string language;
	public string language_name;
	public string leaderboard;

	public string life_1;
	public string lifetime_ticket;
	public string loading;
	public string magnet;
	public string magnet_info;
	public string max_level;

	public string menu_save_state;

	public string n_a;
	public string no_network;
	public string normal;

	public string not_supported;
	public string option_myinfo;

	public string paused_screen;

	public string please_charge_items_or_uncheck_using_them;
	public string please_login_to_play_with_friends;
	public string please_login_to_play_with_google_friends;
	public string please_rate_us;
	public string preview;
	public string price;
	public string purchase_canceled;

	public string purchased_already;
	public string push_notification;

	public string rate;
	public string ready;

	public string recommend_it_to_my_friends;

	public string restore_state_info;
	public string restore_state_to_server;
	public string restore_state_warning;


	public string resume;

	public string reward_2times;

	public string reward_is_given;

	public string save_state_to_server;

	/// <summary>
	/// Ship entries come in name, _bomb and _skill triples for indexes 0 to 5.
	/// </summary>
	public string ship0;
	public string ship0_bomb;
	public string ship0_skill;
	public string ship1;
	public string ship1_bomb;
	public string ship1_skill;
	public string ship2;
	public string ship2_bomb;
	public string ship2_skill;
	public string ship3;
	public string ship3_bomb;
	public string ship3_skill;
	public string ship4;
	public string ship4_bomb;
	public string ship4_skill;
	public string ship5;
	public string ship5_bomb;

	public string ship5_skill;
	public string shop;
	public string sound_effect;
	public string sound_music;

	public string stage;
	public string stage_unlocked;
	/// <summary>
	/// stage0 to stage6 are fixed fields; code that reads them directly sees null for any key the
	/// loaded file lacks.
	/// </summary>
	public string stage0;
	public string stage1;
	public string stage2;
	public string stage3;
	public string stage4;
	public string stage5;

	public string stage6;
	public string start;
	public string state_restored;

	public string state_saved;
	public string thanks;
	public string title;

	public string total_ranking;
	public string training;
	public string tutorial_0;
	public string tutorial_1;

	public string tutorial_2;
	public string tutorial_3;
	public string tutorial_4;
	public string tutorial_5;
	public string tutorial_6;
	public string tutorial_7;
	public string upgrade;

	public string use_the_bomb;

	public string use_the_magnet;
	public string vibration;
	public string visit_home;
	public string wait_server;

	public string warp;
	public string will_you_exit_game;

	public string would_you_like_to_charge_bombs;

	public string would_you_like_to_charge_magnets;
}
