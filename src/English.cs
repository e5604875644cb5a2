/*
 * English text table keyed by string ids; "{0}" marks where a formatted value is inserted.
 */
using System.Collections.Generic;
using UnityEngine;

class English
{
    public static Dictionary<string, string> lang = new Dictionary<string, string>
        {
            {"english", "English"},
            {"russian", "Русский"},
            {"german", "Deutsch"},
            {"cancel", "CANCEL"},
            {"ok", "OK"},
            {"share_subject", "Multiplayer tanks for Android"},
            {"share_body", "Tanks Online Android: {0}"},
            {"share_via", "Share Via"},
            {"you_will_spawn_at", "You will spawn at level {0}"},
            {"watch_ad_to_spawn_at", "Watch Ad to spawn at lvl {0}"},
            {"health_regeneration", "Health Regeneration"},
            {"max_health", "Max Health"},
            {"body_damage", "Body Damage"},
            {"bullet_speed", "Bullet Speed"},
            {"bullet_penetration", "Bullet Penetration"},
            {"bullet_damage", "Bullet Damage"},
            {"reload", "Reload"},
            {"movement_speed", "Movement Speed"},
        };
}
