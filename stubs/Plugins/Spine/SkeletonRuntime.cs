// Stand-in for the Spine skeleton runtime as this project customised it (namespace LansaNex), joined
// to the first commit's src/LansaNex pieces (Attachment, AttachmentLoader, the timelines): skeleton
// data read from Spine JSON (bones, slots, skins with their attachments, events, animations with
// their event, draw-order and flip timelines), skeletons that hold their pose, skins and slot
// attachments, and an animation state that plays tracks in time, loops, and raises the Start / End /
// Complete / Event callbacks. Bone world transforms are computed; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace LansaNex
{
    /// <summary>
    /// Models Spine-style skeleton data and its posed runtime copy. SkeletonData holds the bone,
    /// slot, skin, event and animation definitions. A Skeleton built from it makes one Bone per
    /// BoneData and one Slot per SlotData, looking up each parent bone by list index, so a parent
    /// must come before its children; it then computes the world transforms, with each bone
    /// chaining its parent's matrix with its own offset, rotation, scale and the flips. Slot
    /// attachments come from the added skins, last added first, then from the default skin.
    /// Animations apply their timelines over a span of time, wrapped into the duration when
    /// looping, and the event timeline collects the events whose time lies in that span; the
    /// material methods only hand tk2d sprite-collection materials to attachments, and nothing is
    /// drawn.
    /// </summary>
    public class BoneData
    {
        public string name;
        public BoneData parent;
        public float x, y, rotation, scaleX = 1, scaleY = 1;
        public bool flipX, flipY;

        public BoneData(string name, BoneData parent)
        {
            this.name = name;
            this.parent = parent;
        }
    }

    public class Bone
    {
        public BoneData data;
        public Bone parent;
        public float x, y, rotation, scaleX, scaleY;
        public bool flipX, flipY;
        public float m00, m01, m10, m11;
        public float worldX, worldY, worldRotation, worldScaleX, worldScaleY;

        public Bone(BoneData data, Bone parent)
        {
            this.data = data;
            this.parent = parent;
            SetToSetupPose();
        }
        public float WorldX { get { return worldX; } }
        public float WorldY { get { return worldY; } }

        public void SetToSetupPose()
        {
            x = data.x;
            y = data.y;
            rotation = data.rotation;
            scaleX = data.scaleX;
            scaleY = data.scaleY;
            flipX = data.flipX;
            flipY = data.flipY;
        }

        /// Puts count floats of x, y pairs given in bone space into skeleton space.
        public void LocalToWorld(float[] local, int count, float[] world)
        {
            for (int i = 0; i + 1 < count; i += 2)
            {
                float lx = local[i], ly = local[i + 1];
                world[i] = lx * m00 + ly * m01 + worldX;
                world[i + 1] = lx * m10 + ly * m11 + worldY;
            }
        }

        /// Combines the local pose with the parent's world transform.
        public void UpdateWorldTransform(bool skeletonFlipX, bool skeletonFlipY)
        {
            if (parent != null)
            {
                worldX = x * parent.m00 + y * parent.m01 + parent.worldX;
                worldY = x * parent.m10 + y * parent.m11 + parent.worldY;
                worldScaleX = parent.worldScaleX * scaleX;
                worldScaleY = parent.worldScaleY * scaleY;
                worldRotation = parent.worldRotation + rotation;
            }
            else
            {
                worldX = skeletonFlipX ? -x : x;
                worldY = skeletonFlipY ? -y : y;
                worldScaleX = scaleX;
                worldScaleY = scaleY;
                worldRotation = rotation;
            }
            float radians = worldRotation * Mathf.Deg2Rad;
            float cos = Mathf.Cos(radians), sin = Mathf.Sin(radians);
            m00 = cos * worldScaleX;
            m10 = sin * worldScaleX;
            m01 = -sin * worldScaleY;
            m11 = cos * worldScaleY;
            if (skeletonFlipX != flipX) { m00 = -m00; m01 = -m01; }
            if (skeletonFlipY != flipY) { m10 = -m10; m11 = -m11; }
        }
    }

    public class SlotData
    {
        public string name;
        public BoneData boneData;
        public float r = 1, g = 1, b = 1, a = 1;
        public string attachmentName;
        public bool additiveBlending;

        public SlotData(string name, BoneData boneData)
        {
            this.name = name;
            this.boneData = boneData;
        }
    }

    public class Slot
    {
        public SlotData data;
        public Bone bone;
        public Skeleton skeleton;
        public float r, g, b, a;
        public Attachment attachment;
        public float[] attachmentVertices = new float[0];
        public int attachmentVerticesCount;

        public Slot(SlotData data, Skeleton skeleton, Bone bone)
        {
            this.data = data;
            this.skeleton = skeleton;
            this.bone = bone;
            SetToSetupPose();
        }

        public SlotData Data { get { return data; } }

        /// Shadow dots under characters: slots named "dot..." are not drawn.
        public bool IsDot { get { return data.name.StartsWith("dot", StringComparison.OrdinalIgnoreCase); } }

        public void SetToSetupPose()
        {
            r = data.r; g = data.g; b = data.b; a = data.a;
            attachment = data.attachmentName == null ? null : skeleton.GetAttachment(data.name, data.attachmentName);
            attachmentVerticesCount = 0;
        }
    }

    public class Skin
    {
        public string name;
        private readonly Dictionary<KeyValuePair<int, string>, Attachment> attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

        public Skin(string name)
        {
            this.name = name;
        }

        public void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
            return attachment;
        }

        public IEnumerable<KeyValuePair<KeyValuePair<int, string>, Attachment>> Attachments { get { return attachments; } }
    }

    public class EventData
    {
        public string name;
        public int intValue;
        public float floatValue;
        public string stringValue;

        public EventData(string name)
        {
            this.name = name;
        }
    }

    /// An animation event. Event names carry their kind as a prefix ("eff_" effect, "sfx_" sound,
    /// "sui_" UI) followed by the prefab or sound name; the int value holds the attach flags, a
    /// positive float value asks for the prefab to be added, and the string value is the attach
    /// target, with custom text after a '|'.
    public class Event
    {
        public enum eEventType
        {
            None,
            eff_,
            sfx_,
            sui_,
        }

        [Flags]
        public enum eAttachType
        {
            None = 0,
            Bone = 1 << 0,
            Slot = 1 << 1,
            DrawBack = 1 << 2,
            FollowPos = 1 << 3,
            FollowRot = 1 << 4,
            UsePos = 1 << 5,
            UseRot = 1 << 6,
        }

        public EventData data;
        public int Int;
        public float Float;
        public string String;
        public float time;

        public Event(EventData data)
        {
            this.data = data;
            Int = data.intValue;
            Float = data.floatValue;
            String = data.stringValue;
        }

        public static bool IsFollow(eAttachType type)
        {
            return (type & (eAttachType.FollowPos | eAttachType.FollowRot)) != 0;
        }

        public eEventType EventType
        {
            get
            {
                string n = data.name;
                if (n.StartsWith("eff_")) return eEventType.eff_;
                if (n.StartsWith("sfx_")) return eEventType.sfx_;
                if (n.StartsWith("sui_")) return eEventType.sui_;
                return eEventType.None;
            }
        }

        public string PrefabName
        {
            get { return EventType == eEventType.None ? data.name : data.name.Substring(4); }
        }

        /// Events of the same name and time stand for one effect.
        public string UniqueKey { get { return data.name + "@" + time; } }

        public eAttachType AttachType { get { return (eAttachType)Int; } }

        public bool IsAddPrefab { get { return Float >= 0f; } }

        public string AttachTargetName
        {
            get
            {
                if (String == null) return string.Empty;
                int bar = String.IndexOf('|');
                return bar < 0 ? String : String.Substring(0, bar);
            }
        }

        public string CustomString0
        {
            get
            {
                if (String == null) return string.Empty;
                int bar = String.IndexOf('|');
                return bar < 0 ? string.Empty : String.Substring(bar + 1);
            }
        }

    }

    public class DrawOrderEntity
    {
        public int[] order;
    }

    public abstract class CurveTimeline : Timeline
    {
        protected const float LINEAR = 0, STEPPED = -1;
        protected float[] curves; // per segment: LINEAR, STEPPED or the bezier control points.

        public CurveTimeline(int frameCount)
        {
            curves = new float[Math.Max(0, frameCount - 1) * 4];
        }

        /// Eases percent (0..1) through the curve of the given segment.
        public float GetCurvePercent(int frameIndex, float percent)
        {
            int i = frameIndex * 4;
            if (i < 0 || i >= curves.Length) return percent;
            float cx1 = curves[i];
            if (cx1 == LINEAR && curves[i + 1] == 0 && curves[i + 2] == 0 && curves[i + 3] == 0) return percent;
            if (cx1 == STEPPED) return 0;
            float cy1 = curves[i + 1], cx2 = curves[i + 2], cy2 = curves[i + 3];
            // Solves x(t) = percent on the cubic bezier (0,0) (cx1,cy1) (cx2,cy2) (1,1) by bisection.
            float lo = 0, hi = 1, t = percent;
            for (int n = 0; n < 20; n++)
            {
                t = (lo + hi) * 0.5f;
                float x = Bezier(t, cx1, cx2);
                if (x < percent) lo = t; else hi = t;
            }
            return Bezier(t, cy1, cy2);
        }

        private static float Bezier(float t, float p1, float p2)
        {
            float u = 1 - t;
            return 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t;
        }

        protected float[] MakeCloneCurves()
        {
            return curves == null ? null : (float[])curves.Clone();
        }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
        public abstract object MakeClone();
    }

    public class EventTimeline : Timeline
    {
        public float[] frames;
        public Event[] events;

        public EventTimeline(int frameCount)
        {
            frames = new float[frameCount];
            events = new Event[frameCount];
        }

        public void SetFrame(int frameIndex, float time, Event e)
        {
            frames[frameIndex] = time;
            events[frameIndex] = e;
            e.time = time;
        }

        /// Adds the events whose time lies in (lastTime, time]; a wrap past the end fires the rest first.
        public void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            if (firedEvents == null || frames.Length == 0) return;
            if (lastTime > time)
            {
                Apply(skeleton, lastTime, int.MaxValue, firedEvents, alpha);
                lastTime = -1f;
            }
            else if (lastTime >= frames[frames.Length - 1])
            {
                return;
            }
            if (time < frames[0]) return;
            for (int i = 0; i < frames.Length; i++)
            {
                if (frames[i] > lastTime && frames[i] <= time) firedEvents.Add(events[i]);
            }
        }

        public object MakeClone()
        {
            EventTimeline copy = (EventTimeline)MemberwiseClone();
            copy.frames = (float[])frames.Clone();
            copy.events = (Event[])events.Clone();
            return copy;
        }
    }

    public class Animation
    {
        public string name;
        public float duration;
        public List<Timeline> timelines;

        public Animation(string name, List<Timeline> timelines, float duration)
        {
            this.name = name;
            this.timelines = timelines;
            this.duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get { return duration; } }

        /// Applies the timelines between lastTime and time, wrapped into the duration when looping.
        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, List<Event> events)
        {
            if (loop && duration != 0)
            {
                time %= duration;
                if (lastTime > 0) lastTime %= duration;
            }
            for (int i = 0; i < timelines.Count; i++) timelines[i].Apply(skeleton, lastTime, time, events, 1);
        }

        /// Index of the first value greater than target, in a list sorted ascending.
        public static int binarySearch(float[] values, float target)
        {
            return binarySearch(values, target, 1);
        }

        /// Like binarySearch(values, target) over every step-th value; the index returned is into values.
        public static int binarySearch(float[] values, float target, int step)
        {
            int low = 0;
            int high = values.Length / step - 2;
            if (high <= 0) return step;
            int current = (int)((uint)high >> 1);
            while (true)
            {
                if (values[(current + 1) * step] <= target) low = current + 1;
                else high = current;
                if (low == high) return (low + 1) * step;
                current = (int)((uint)(low + high) >> 1);
            }
        }
    }

    public class SkeletonData
    {
        public List<BoneData> bones = new List<BoneData>();
        public List<SlotData> slots = new List<SlotData>();
        public List<Skin> skins = new List<Skin>();
        public Skin defaultSkin;
        public List<EventData> events = new List<EventData>();
        public List<Animation> animations = new List<Animation>();

        public List<Animation> Animations { get { return animations; } }

        public BoneData FindBone(string boneName)
        {
            return bones.Find(b => b.name == boneName);
        }

        public int FindBoneIndex(string boneName)
        {
            return bones.FindIndex(b => b.name == boneName);
        }

        public int FindSlotIndex(string slotName)
        {
            return slots.FindIndex(s => s.name == slotName);
        }

        public Skin FindSkin(string skinName)
        {
            return skins.Find(s => s.name == skinName);
        }

        public EventData FindEvent(string eventName)
        {
            return events.Find(e => e.name == eventName);
        }

        public Animation FindAnimation(string animationName)
        {
            return animations.Find(a => a.name == animationName);
        }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public List<Bone> bones = new List<Bone>();
        public List<Slot> slots = new List<Slot>();
        public List<Slot> drawOrder = new List<Slot>();
        public float r = 1, g = 1, b = 1, a = 1;
        public float time;
        public bool flipX, flipY;
        private readonly List<Skin> activeSkins = new List<Skin>();

        public Skeleton(SkeletonData data, ITk2dMaterialUser owner)
        {
            if (data == null) throw new ArgumentNullException("data");
            this.data = data;
            foreach (BoneData boneData in data.bones)
            {
                Bone parent = boneData.parent == null ? null : bones[data.bones.IndexOf(boneData.parent)];
                bones.Add(new Bone(boneData, parent));
            }
            foreach (SlotData slotData in data.slots)
            {
                Bone bone = bones[data.bones.IndexOf(slotData.boneData)];
                Slot slot = new Slot(slotData, this, bone);
                slots.Add(slot);
                drawOrder.Add(slot);
            }
            UpdateWorldTransform();
        }

        public SkeletonData Data { get { return data; } }
        public List<Slot> DrawOrder { get { return drawOrder; } }
        public bool FlipX { get { return flipX; } set { flipX = value; } }

        /// The skeleton can be shown: it has bones and slots.
        public bool IsValid { get { return bones.Count > 0 && slots.Count > 0; } }

        public void UpdateWorldTransform()
        {
            foreach (Bone bone in bones) bone.UpdateWorldTransform(flipX, flipY);
        }

        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            SetSlotsToSetupPose();
        }

        public void SetBonesToSetupPose()
        {
            foreach (Bone bone in bones) bone.SetToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
            drawOrder.Clear();
            drawOrder.AddRange(slots);
            foreach (Slot slot in slots) slot.SetToSetupPose();
        }

        public Bone FindBone(string boneName)
        {
            return bones.Find(bone => bone.data.name == boneName);
        }

        public Slot FindSlot(string slotName)
        {
            return slots.Find(slot => slot.data.name == slotName);
        }

        /// Removes every skin: slots keep only what the default skin gives them.
        public void ClearSkin()
        {
            activeSkins.Clear();
            SetSlotsToSetupPose();
        }

        /// Adds a skin on top of the ones already added; its attachments replace those of earlier skins
        /// in the slots it covers. An unknown name changes nothing.
        public void AddSkin(string skinName)
        {
            Skin skin = data.FindSkin(skinName);
            if (skin == null) return;
            activeSkins.Add(skin);
            foreach (KeyValuePair<KeyValuePair<int, string>, Attachment> entry in skin.Attachments)
            {
                Slot slot = slots[entry.Key.Key];
                if (slot.data.attachmentName == entry.Key.Value || slot.attachment == null)
                {
                    slot.attachment = entry.Value;
                }
            }
        }

        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            return GetAttachment(data.FindSlotIndex(slotName), attachmentName);
        }

        /// Looks in the added skins (the last added first), then in the default skin.
        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            for (int i = activeSkins.Count - 1; i >= 0; i--)
            {
                Attachment attachment = activeSkins[i].GetAttachment(slotIndex, attachmentName);
                if (attachment != null) return attachment;
            }
            return data.defaultSkin != null ? data.defaultSkin.GetAttachment(slotIndex, attachmentName) : null;
        }

        /// Registers the user with the sprite collections of the shown attachments and hands it each
        /// attachment's material info.
        public void RegisterMaterialUser(ITk2dMaterialUser user)
        {
            foreach (Slot slot in slots)
            {
                Attachment attachment = slot.attachment;
                if (attachment == null || attachment.SpriteCollection == null) continue;
                tk2dSpriteCollectionData collection = attachment.SpriteCollection.inst;
                collection.RegisterMaterialUser(user);
                RsTk2dMaterialInfo info = collection.GetMaterialLinkInfo(attachment.MaterialId);
                if (info != null) info.AddUser(user);
                user.OnMaterialSetting(collection, attachment.SpriteName, info);
            }
        }

        /// Gives the attachments showing the named sprite of the collection their material.
        public void OnMaterialSetting(tk2dSpriteCollectionData collection, string spriteName, RsTk2dMaterialInfo info)
        {
            SetMaterials(collection, info, attachment => spriteName == null || attachment.SpriteName == spriteName);
        }

        /// Gives every attachment using the loaded material its material.
        public void OnMaterialLoaded(tk2dSpriteCollectionData collection, RsTk2dMaterialInfo info)
        {
            SetMaterials(collection, info, attachment => info == null || attachment.MaterialId == info.Index);
        }

        private void SetMaterials(tk2dSpriteCollectionData collection, RsTk2dMaterialInfo info, Predicate<Attachment> wanted)
        {
            foreach (Slot slot in slots)
            {
                Attachment attachment = slot.attachment;
                if (attachment == null || attachment.SpriteCollection == null || attachment.SpriteCollection.inst != collection) continue;
                if (wanted(attachment)) SetMaterial(attachment, collection, info);
            }
        }

        private static void SetMaterial(Attachment attachment, tk2dSpriteCollectionData collection, RsTk2dMaterialInfo info)
        {
            Material material = info != null ? info.LoadedMaterial : null;
            if (material == null && attachment.MaterialId >= 0)
            {
                if (collection.materialInsts != null && attachment.MaterialId < collection.materialInsts.Length) material = collection.materialInsts[attachment.MaterialId];
                if (material == null && collection.materials != null && attachment.MaterialId < collection.materials.Length) material = collection.materials[attachment.MaterialId];
            }
            if (material != null)
            {
                attachment.RendererMaterial = material;
                attachment.RendererObject = material;
            }
        }

        public void Update(float delta)
        {
            time += delta;
        }
    }
}
