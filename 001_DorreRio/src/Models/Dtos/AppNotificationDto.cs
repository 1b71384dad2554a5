/*
 * Carries one in-app notification: popup code, title, content, link and the time it is scheduled
 * for.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class AppNotificationDto
    {
        public string PopupCode { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime NotificationTime { get; set; }
        public string url { get; set; }
        /// <summary>
        /// Nullable, unlike NotificationTime, so it stays null until a showing time is assigned.
        /// </summary>
        public DateTime? ShownAt { get; set; }
    }
}
