-- Made-up furniture of the square's field preset (placed by the client for Square fields).
INSERT INTO FieldPreset(FieldId,ZoneId,CreateIndex,ParentIndex,ItemId,IsFlip,TileCoordX,TileCoordY) VALUES (101,0,11,0,1001,0,8,8),(101,0,12,0,1002,0,11,8);
