// Stand-in for the Spine runtime's JSON reader (namespace LansaNex): reads Spine's skeleton JSON
// (bones, slots, skins and their attachments through an AttachmentLoader, events, and animations with
// their event, draw-order and flip timelines; other timelines only count toward the duration) into
// SkeletonData, positions scaled by Scale.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LansaNex
{
    public class SkeletonJson
    {
        private readonly AttachmentLoader attachmentLoader;

        public float Scale { get; set; }

        public SkeletonJson(AttachmentLoader attachmentLoader)
        {
            if (attachmentLoader == null) throw new ArgumentNullException("attachmentLoader");
            this.attachmentLoader = attachmentLoader;
            Scale = 1;
        }

        /// Reads the whole skeleton. When skinName or animationName is given, only that skin (beside
        /// the default one) or that animation is kept.
        public SkeletonData ReadSkeletonData(TextReader reader, SkeletonDataAsset.eDataKind kind, string skinName, string animationName)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            JObject root;
            using (JsonTextReader json = new JsonTextReader(reader) { CloseInput = false })
            {
                root = JObject.Load(json);
            }
            SkeletonData skeletonData = new SkeletonData();

            foreach (JObject boneMap in Array(root, "bones"))
            {
                BoneData parent = null;
                string parentName = Str(boneMap, "parent", null);
                if (parentName != null)
                {
                    parent = skeletonData.FindBone(parentName);
                    if (parent == null) throw new Exception("Parent bone not found: " + parentName);
                }
                // Bone length and the inheritScale and inheritRotation flags are not read here,
                // unlike Spine's reader.
                BoneData boneData = new BoneData(Str(boneMap, "name", ""), parent);
                boneData.x = Float(boneMap, "x", 0) * Scale;
                boneData.y = Float(boneMap, "y", 0) * Scale;
                boneData.rotation = Float(boneMap, "rotation", 0);
                boneData.scaleX = Float(boneMap, "scaleX", 1);
                boneData.scaleY = Float(boneMap, "scaleY", 1);
                boneData.flipX = Bool(boneMap, "flipX", false);
                boneData.flipY = Bool(boneMap, "flipY", false);
                skeletonData.bones.Add(boneData);
            }

            foreach (JObject slotMap in Array(root, "slots"))
            {
                string boneName = Str(slotMap, "bone", "");
                BoneData boneData = skeletonData.FindBone(boneName);
                if (boneData == null) throw new Exception("Slot bone not found: " + boneName);
                SlotData slotData = new SlotData(Str(slotMap, "name", ""), boneData);
                string color = Str(slotMap, "color", null);
                if (color != null)
                {
                    slotData.r = ToColor(color, 0);
                    slotData.g = ToColor(color, 1);
                    slotData.b = ToColor(color, 2);
                    slotData.a = ToColor(color, 3);
                }
                slotData.attachmentName = Str(slotMap, "attachment", null);
                slotData.additiveBlending = Bool(slotMap, "additive", false);
                skeletonData.slots.Add(slotData);
            }

            JObject skins = root["skins"] as JObject;
            if (skins != null)
            {
                foreach (JProperty skinEntry in skins.Properties())
                {
                    // Skipping skins by skinName, and animations by animationName further down,
                    // happens only in this stub, whereas Spine's ReadSkeletonData takes only the
                    // reader and keeps every skin and animation.
                    if (!string.IsNullOrEmpty(skinName) && skinEntry.Name != "default" && skinEntry.Name != skinName) continue;
                    Skin skin = new Skin(skinEntry.Name);
                    foreach (JProperty slotEntry in ((JObject)skinEntry.Value).Properties())
                    {
                        int slotIndex = skeletonData.FindSlotIndex(slotEntry.Name);
                        if (slotIndex < 0) continue;
                        foreach (JProperty attachmentEntry in ((JObject)slotEntry.Value).Properties())
                        {
                            Attachment attachment = ReadAttachment(skin, attachmentEntry.Name, (JObject)attachmentEntry.Value);
                            if (attachment != null) skin.AddAttachment(slotIndex, attachmentEntry.Name, attachment);
                        }
                    }
                    skeletonData.skins.Add(skin);
                    if (skin.name == "default") skeletonData.defaultSkin = skin;
                }
            }

            JObject events = root["events"] as JObject;
            if (events != null)
            {
                foreach (JProperty entry in events.Properties())
                {
                    JObject entryMap = (JObject)entry.Value;
                    EventData eventData = new EventData(entry.Name);
                    eventData.intValue = (int)Float(entryMap, "int", 0);
                    eventData.floatValue = Float(entryMap, "float", 0);
                    eventData.stringValue = Str(entryMap, "string", null);
                    skeletonData.events.Add(eventData);
                }
            }

            JObject animations = root["animations"] as JObject;
            if (animations != null)
            {
                foreach (JProperty entry in animations.Properties())
                {
                    if (!string.IsNullOrEmpty(animationName) && entry.Name != animationName) continue;
                    skeletonData.animations.Add(ReadAnimation(entry.Name, (JObject)entry.Value, skeletonData));
                }
            }

            return skeletonData;
        }

        private Attachment ReadAttachment(Skin skin, string name, JObject map)
        {
            name = Str(map, "name", name);
            string path = Str(map, "path", name);
            AttachmentType type = (AttachmentType)Enum.Parse(typeof(AttachmentType), Str(map, "type", "region"), false);
            string color = Str(map, "color", null);
            switch (type)
            {
                case AttachmentType.region:
                {
                    RegionAttachment region = attachmentLoader.NewRegionAttachment(skin, name, path);
                    if (region == null) return null;
                    region.Path = path;
                    region.x = Float(map, "x", 0) * Scale;
                    region.y = Float(map, "y", 0) * Scale;
                    region.scaleX = Float(map, "scaleX", 1);
                    region.scaleY = Float(map, "scaleY", 1);
                    region.rotation = Float(map, "rotation", 0);
                    region.width = Float(map, "width", 32) * Scale;
                    region.height = Float(map, "height", 32) * Scale;
                    if (color != null)
                    {
                        region.r = ToColor(color, 0); region.g = ToColor(color, 1); region.b = ToColor(color, 2); region.a = ToColor(color, 3);
                    }
                    region.UpdateOffset();
                    return region;
                }
                case AttachmentType.mesh:
                {
                    MeshAttachment mesh = attachmentLoader.NewMeshAttachment(skin, name, path);
                    if (mesh == null) return null;
                    mesh.Path = path;
                    // For a mesh, only the vertices, triangles, UVs and colour are read here,
                    // whereas Spine's reader also reads the hull length, the edges, the width and
                    // the height.
                    mesh.vertices = Floats(map, "vertices", Scale);
                    mesh.triangles = Ints(map, "triangles");
                    mesh.regionUVs = Floats(map, "uvs", 1);
                    mesh.UpdateUVs();
                    if (color != null)
                    {
                        mesh.r = ToColor(color, 0); mesh.g = ToColor(color, 1); mesh.b = ToColor(color, 2); mesh.a = ToColor(color, 3);
                    }
                    return mesh;
                }
                case AttachmentType.skinnedmesh:
                {
                    SkinnedMeshAttachment mesh = attachmentLoader.NewSkinnedMeshAttachment(skin, name, path);
                    if (mesh == null) return null;
                    mesh.Path = path;
                    float[] uvs = Floats(map, "uvs", 1);
                    float[] vertices = Floats(map, "vertices", 1);
                    List<float> weights = new List<float>(uvs.Length * 3 * 3);
                    List<int> bones = new List<int>(uvs.Length * 3);
                    for (int i = 0, n = vertices.Length; i < n;)
                    {
                        int boneCount = (int)vertices[i++];
                        bones.Add(boneCount);
                        for (int nn = i + boneCount * 4; i < nn; i += 4)
                        {
                            bones.Add((int)vertices[i]);
                            weights.Add(vertices[i + 1] * Scale);
                            weights.Add(vertices[i + 2] * Scale);
                            weights.Add(vertices[i + 3]);
                        }
                    }
                    mesh.bones = bones.ToArray();
                    mesh.weights = weights.ToArray();
                    mesh.triangles = Ints(map, "triangles");
                    mesh.regionUVs = uvs;
                    mesh.UpdateUVs();
                    if (color != null)
                    {
                        mesh.r = ToColor(color, 0); mesh.g = ToColor(color, 1); mesh.b = ToColor(color, 2); mesh.a = ToColor(color, 3);
                    }
                    return mesh;
                }
                case AttachmentType.boundingbox:
                {
                    BoundingBoxAttachment box = attachmentLoader.NewBoundingBoxAttachment(skin, name);
                    if (box == null) return null;
                    // The box gets no vertices here, whereas Spine's reader fills them from the
                    // map's "vertices" array, scaled by Scale.
                    return box;
                }
            }
            return null;
        }

        private Animation ReadAnimation(string name, JObject map, SkeletonData skeletonData)
        {
            List<Timeline> timelines = new List<Timeline>();
            float duration = 0;

            // Bone and slot key times count toward the duration; flips are kept as timelines.
            foreach (string group in new[] { "bones", "slots", "ffd" })
            {
                JObject groupMap = map[group] as JObject;
                if (groupMap == null) continue;
                foreach (JToken keys in groupMap.Descendants())
                {
                    JObject key = keys as JObject;
                    if (key != null && key["time"] != null) duration = Math.Max(duration, (float)key["time"]);
                }
            }

            JObject bonesMap = map["bones"] as JObject;
            if (bonesMap != null)
            {
                foreach (JProperty boneEntry in bonesMap.Properties())
                {
                    int boneIndex = skeletonData.FindBoneIndex(boneEntry.Name);
                    if (boneIndex < 0) continue;
                    foreach (JProperty timelineEntry in ((JObject)boneEntry.Value).Properties())
                    {
                        bool isX = timelineEntry.Name == "flipX";
                        if (!isX && timelineEntry.Name != "flipY") continue;
                        JArray values = (JArray)timelineEntry.Value;
                        FlipXTimeline timeline = isX ? new FlipXTimeline(values.Count) : new FlipYTimeline(values.Count);
                        timeline.boneIndex = boneIndex;
                        int frameIndex = 0;
                        foreach (JObject valueMap in values)
                        {
                            timeline.SetFrame(frameIndex++, Float(valueMap, "time", 0), Bool(valueMap, isX ? "x" : "y", false));
                        }
                        timelines.Add(timeline);
                    }
                }
            }

            JArray eventsMap = map["events"] as JArray;
            if (eventsMap != null && eventsMap.Count > 0)
            {
                EventTimeline timeline = new EventTimeline(eventsMap.Count);
                int frameIndex = 0;
                foreach (JObject eventMap in eventsMap)
                {
                    string eventName = Str(eventMap, "name", "");
                    EventData eventData = skeletonData.FindEvent(eventName);
                    if (eventData == null) throw new Exception("Event not found: " + eventName);
                    Event e = new Event(eventData);
                    e.Int = (int)Float(eventMap, "int", eventData.intValue);
                    e.Float = Float(eventMap, "float", eventData.floatValue);
                    e.String = Str(eventMap, "string", eventData.stringValue);
                    float time = Float(eventMap, "time", 0);
                    timeline.SetFrame(frameIndex++, time, e);
                    duration = Math.Max(duration, time);
                }
                timelines.Add(timeline);
            }

            JArray drawOrderMap = (map["drawOrder"] ?? map["draworder"]) as JArray;
            if (drawOrderMap != null && drawOrderMap.Count > 0)
            {
                DrawOrderTimeline timeline = new DrawOrderTimeline(drawOrderMap.Count);
                int slotCount = skeletonData.slots.Count;
                int frameIndex = 0;
                foreach (JObject drawOrderEntry in drawOrderMap)
                {
                    int[] drawOrder = null;
                    JArray offsets = drawOrderEntry["offsets"] as JArray;
                    if (offsets != null)
                    {
                        drawOrder = new int[slotCount];
                        for (int i = slotCount - 1; i >= 0; i--) drawOrder[i] = -1;
                        int[] unchanged = new int[slotCount - offsets.Count];
                        int originalIndex = 0, unchangedIndex = 0;
                        foreach (JObject offsetMap in offsets)
                        {
                            int slotIndex = skeletonData.FindSlotIndex(Str(offsetMap, "slot", ""));
                            while (originalIndex != slotIndex) unchanged[unchangedIndex++] = originalIndex++;
                            drawOrder[originalIndex + (int)Float(offsetMap, "offset", 0)] = originalIndex++;
                        }
                        while (originalIndex < slotCount) unchanged[unchangedIndex++] = originalIndex++;
                        for (int i = slotCount - 1; i >= 0; i--)
                        {
                            if (drawOrder[i] == -1) drawOrder[i] = unchanged[--unchangedIndex];
                        }
                    }
                    float time = Float(drawOrderEntry, "time", 0);
                    timeline.setFrame(frameIndex++, time, drawOrder);
                    duration = Math.Max(duration, time);
                }
                timelines.Add(timeline);
            }

            return new Animation(name, timelines, duration);
        }

        private static IEnumerable<JObject> Array(JObject map, string name)
        {
            JArray array = map[name] as JArray;
            if (array == null) yield break;
            foreach (JToken token in array)
            {
                JObject obj = token as JObject;
                if (obj != null) yield return obj;
            }
        }

        private static string Str(JObject map, string name, string defaultValue)
        {
            JToken token = map[name];
            return token == null || token.Type == JTokenType.Null ? defaultValue : (string)token;
        }

        private static float Float(JObject map, string name, float defaultValue)
        {
            JToken token = map[name];
            return token == null || token.Type == JTokenType.Null ? defaultValue : (float)token;
        }

        private static bool Bool(JObject map, string name, bool defaultValue)
        {
            JToken token = map[name];
            return token == null || token.Type == JTokenType.Null ? defaultValue : (bool)token;
        }

        private static float[] Floats(JObject map, string name, float scale)
        {
            JArray array = map[name] as JArray;
            if (array == null) return new float[0];
            float[] values = new float[array.Count];
            for (int i = 0; i < values.Length; i++) values[i] = (float)array[i] * scale;
            return values;
        }

        private static int[] Ints(JObject map, string name)
        {
            JArray array = map[name] as JArray;
            if (array == null) return new int[0];
            int[] values = new int[array.Count];
            for (int i = 0; i < values.Length; i++) values[i] = (int)array[i];
            return values;
        }

        /// One channel of an "rrggbbaa" colour, as 0..1.
        private static float ToColor(string hex, int channel)
        {
            if (hex.Length != 8) throw new ArgumentException("Color hexadecimal length must be 8, recieved: " + hex);
            return int.Parse(hex.Substring(channel * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) / 255f;
        }
    }
}
