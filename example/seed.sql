-- The example's reference rows: a provider, an area and its bank, and a game type, which the
-- insert and update rules look up.
INSERT INTO providers (pv_id, pv_name) VALUES (1, 'Acme') ON CONFLICT DO NOTHING;
INSERT INTO areas (ar_area_id, ar_name, ar_venue_id) VALUES (1, 'Area 1', 1) ON CONFLICT DO NOTHING;
INSERT INTO banks (bk_bank_id, bk_name, bk_area_id) VALUES (1, 'Bank 1', 1) ON CONFLICT DO NOTHING;
INSERT INTO game_types (gt_game_type) VALUES (1) ON CONFLICT DO NOTHING;
