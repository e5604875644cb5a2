/*
 * German text table with the same keys as the English one; "{0}" marks where a formatted value is
 * inserted.
 */
using System.Collections.Generic;
using UnityEngine;

class German
{
    public static Dictionary<string, string> lang = new Dictionary<string, string>
        {
            {"english", "English"},
            {"russian", "Русский"},
            {"german", "Deutsch"},
            {"cancel", "STORNIEREN"},
            {"ok", "OK"},
            {"share_subject", "Online Tanken Android"},
            {"share_body", "Online Tanken Android: {0}"},
            {"share_via", "Teilen per"},
            {"you_will_spawn_at", "Sie werden auf der {0} Ebene laichen"},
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
