/// <summary>
/// Enums for date picker modes, dialog results, gallery image formats and music player playback,
/// repeat and shuffle modes. Picker modes start at 1; the others start at 0.
/// </summary>
public enum IOSDateTimePickerMode { Time = 1, Date = 2, DateAndTime = 3, CountdownTimer = 4 }

public enum IOSDialogResult { YES = 0, NO = 1, RATED = 2, REMIND = 3, DECLINED = 4 }

public enum IOSGalleryLoadImageFormat { PNG = 0, JPEG = 1 }

public enum MP_MusicPlaybackState { Stopped = 0, Playing = 1, Paused = 2, MPMInterrupted = 3, SeekingForward = 4, SeekingBackward = 5 }

public enum MP_MusicRepeatMode { Default = 0, None = 1, One = 2, All = 3 }

public enum MP_MusicShuffleMode { Default = 0, Off = 1, Songs = 2, Albums = 3 }
