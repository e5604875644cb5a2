/*
 * Russian text for each translation key. I18n registers it under "ru", which also serves Ukrainian
 * and Belarusian system languages.
 */
using System.Collections.Generic;

class Russian {
	/// <summary>
	/// Values holding {0} are format strings filled from I18n.Get's arguments; a key missing here
	/// shows the missing-translation message instead.
	/// </summary>
	public static Dictionary<string, string> lang = new Dictionary<string, string> () {
		{ "english", "English" },
		{ "russian", "Русский" },
		{ "german", "Deutsch" },
		{ "cancel", "ОТМЕНА" },
		{ "ok", "ОК" },
		{ "share_subject", "Онлайн Танки для Android" },
		{ "share_body", "Я играю в танки онлайн для Android: {0}" },
		{ "share_via", "Поделиться через" },
		{ "you_will_spawn_at", "Вы возродитесь на уровне {0}" },
		{ "watch_ad_to_spawn_at", "Смотри видео за уровень {0}" },
		{ "health_regeneration", "Восстановление здоровья" },
		{ "max_health", "Максимальное здоровье" },
		{ "body_damage", "Урон телом" },
		{ "bullet_speed", "Скорость пуль" },
		{ "bullet_penetration", "Проникновение пуль" },
		{ "bullet_damage", "Урон от пуль" },
		{ "reload", "Перезарядка" },
		{ "movement_speed", "Скорость движения" }
	};
}
